/*
 * Binds named actions to input slots of the scene's InputManager by waiting for the next triggered
 * slot and refusing slots already bound, then reads an action's value through its slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputLayer : MonoBehaviour
{
    public InputManager inputManager;
    protected Dictionary<string, int> mapping = new Dictionary<string, int>();
    protected List<int> alreadyMapped = new List<int>();
	// Use this for initialization
	void Start () {
        inputManager = GameObject.FindObjectOfType<InputManager>();
	}

    

    public void AddButton(string name, KeyMapped callback)
    {
        if (inputManager == null)
        {
            inputManager = GameObject.FindObjectOfType<InputManager>();
        }
        // A slot already taken is ignored and the wait is registered again, so each slot serves at
        // most one name; binding one name twice makes Dictionary.Add throw.
        inputManager.NextInput((slot) =>
        {
            if (!alreadyMapped.Contains(slot))
            {
                Debug.Log(name + " _ " + slot);
                mapping.Add(name, slot);
                alreadyMapped.Add(slot);
                callback();
            }
            else
            {
                AddButton(name, callback);
            }
        });
    }
    public delegate void KeyMapped();

    public float GetInputValue(string name)
    {
        if (mapping.ContainsKey(name))
        {
            return inputManager.GetInputValue(mapping[name]);
        }
        // Unbound names read as 0.
        return 0;
    }
}
