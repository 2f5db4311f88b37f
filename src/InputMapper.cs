/*
 * Runs a binding session: AddMapping queues name and description pairs, and StartMapping walks the
 * queue one entry at a time. It asks the InputLayer to bind the head and removes the head only
 * after a slot is accepted. While entries remain, OnGUI shows the head's description centered on
 * screen. Once the queue is empty, the completion callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputMapper : MonoBehaviour
{
    protected InputLayer layer;
    protected OnComplete complete;
    protected List<Mapping> toMap = new List<Mapping>();

    void Start()
    {

    }

    public void StartMapping(InputLayer layer, OnComplete callback)
    {
        this.complete = callback;
        this.layer = layer;

        NextButton();
    }

    protected void NextButton()
    {
        if (toMap.Count > 0)
        {
            // The head stays queued until its binding succeeds, so the prompt on screen keeps
            // matching the action being bound. An empty queue completes at once.
            layer.AddButton(toMap[0].Name, () =>
            {
                toMap.RemoveAt(0);
                NextButton();
            });
        }
        else
        {
            complete();
        }
    }

    public void AddMapping(string name, string description)
    {
        toMap.Add(new Mapping(name, description));
    }

    public delegate void OnComplete();

    protected GUIStyle textStyle;
    protected GUIStyle outlineStyle;

    void OnGUI()
    { 
        if (this.layer != null && toMap.Count > 0)
        {
            // The styles are built lazily here because GUI.skin can only be used inside OnGUI.
            if (outlineStyle == null)
            {
                outlineStyle = new GUIStyle(GUI.skin.label);
                outlineStyle.fontStyle = FontStyle.Bold;
                outlineStyle.fontSize = 20;
                outlineStyle.alignment = TextAnchor.MiddleCenter;
                outlineStyle.normal.textColor = Color.black;


                textStyle = new GUIStyle(GUI.skin.label);
                textStyle.fontStyle = FontStyle.Bold;
                textStyle.fontSize = 20;
                textStyle.alignment = TextAnchor.MiddleCenter;
                textStyle.normal.textColor = Color.white;
            }

            // Four black copies, each offset by one pixel diagonally and drawn under the white
            // text, give the prompt an outline.
            GUI.Label(new Rect(1, 1, Screen.width, Screen.height), toMap[0].Description, outlineStyle);
            GUI.Label(new Rect(-1, -1, Screen.width, Screen.height), toMap[0].Description, outlineStyle);
            GUI.Label(new Rect(-1, 1, Screen.width, Screen.height), toMap[0].Description,outlineStyle);
            GUI.Label(new Rect(1, -1, Screen.width, Screen.height), toMap[0].Description,outlineStyle);
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), toMap[0].Description,textStyle);

        }
    }

    public class Mapping
    {
        public string Name;
        public string Description;

        public Mapping(string name, string description)
        {
            this.Name = name;
            this.Description = description;
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
