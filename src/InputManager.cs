/*
 * Polls a fixed table of input slots every frame and hands the next strongly triggered slot to a
 * single waiting callback. Start must run before any read: it fills the table with buttons, then
 * two half-axes per axis, then one slot per KeyCode value. Each InputElement keeps a value from 0
 * to 1, which GetInputValue returns by slot index.
 */
using System;
using UnityEngine;

public class InputManager: MonoBehaviour
{
    protected InputElement[] inputs;
    public int NumButtons = 10;
    public int NumAxis = 20;
    public delegate void OnTrigger(int slot);
    protected OnTrigger OnNextInput;

    void Start()
    {
        string[] keyNames = Enum.GetNames(typeof(KeyCode));
        KeyCode[] keyValues = (KeyCode[])Enum.GetValues(typeof(KeyCode));
        // With the defaults, slots 0–9 are buttons and 10–49 are axis halves, with axis i negative
        // at 10+2i and positive at 11+2i. Keys start at 50.
        inputs = new InputElement[NumButtons + NumAxis * 2 + keyNames.Length];

        for (int i = 0; i < NumButtons; i++)
        {
            inputs[i] = new InputElement();
            inputs[i].InputName = "Button" + i;
        }

        for (int i = 0; i < NumAxis; i++)
        {
            inputs[NumButtons + i * 2] = new InputElement();
            inputs[NumButtons + i * 2].InputName = "Axis" + i;
            inputs[NumButtons + i * 2].Negative = true;
            inputs[NumButtons + i * 2].IsAxis = true;

            inputs[NumButtons + i * 2+1] = new InputElement();
            inputs[NumButtons + i * 2 + 1].InputName = "Axis" + i;
            inputs[NumButtons + i * 2 + 1].Negative = false;
            inputs[NumButtons + i * 2 + 1].IsAxis = true;
        }

        for (int i = 0; i < keyNames.Length; i++)
        {
            inputs[NumButtons + NumAxis * 2 + i] = new InputElement();
            inputs[NumButtons + NumAxis * 2 + i].IsKey = true;
            inputs[NumButtons + NumAxis * 2 + i].KeyCode = keyValues[i];
        }
    }

    public float GetInputValue(int slot)
    {
        // Out-of-range slots read as 0.
        if (slot >= 0 && slot < inputs.Length)
        {
            return inputs[slot].value;
        }
        return 0;
    }

    public void NextInput(OnTrigger callback)
    {
        OnNextInput = callback;
    }

    void Update()
    {
        for (int i = 0; i < inputs.Length; i++)
        {
            if (inputs[i] == null)
            {
                continue;
            }
            inputs[i].Update();

            if (OnNextInput!= null && inputs[i].value > 0.9f)
            {
                // The field is cleared before the call, so a callback that registers a new one
                // keeps it. That new callback can fire for a later slot in this same loop.
                var callback = OnNextInput;
                OnNextInput = null;
                callback(i);
            }
        }
    }

    public class InputElement
    {
        public string InputName;
        public bool IsKey = false;
        public KeyCode KeyCode;
        public bool IsAxis = false;
        public bool Negative = false;
        public float value;
        public InputElement()
        {

        }

        public void Update()
        {
            if (IsKey)
            {
                value = Input.GetKey(KeyCode) ? 1:0;
            }
            else
            if (IsAxis)
            {
                value = Input.GetAxis(InputName);
                if (Negative)
                {
                    // Flipping the negative half and clamping at 0 splits one axis into two
                    // readings. An axis at -0.5 gives 0.5 on the negative slot and 0 on the
                    // positive one.
                    value = -value;
                }
                if (value < 0)
                {
                    value = 0;
                }

            }
            else
            {
                value = Input.GetButton(InputName)?1f:0f;
            }
        }
    }
}
