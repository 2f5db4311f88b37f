/*
 * Turns mouse and touch input into game actions each frame by raycasting from this object's
 * camera. A click fires only when the release lands on the same button collider that was recorded
 * at the press; it then calls the SimpleButton or Button handlers and plays a menu click sound.
 * Touches set the static throttle and brake values or mark a Controller as held. Presses also pick
 * colors and select slider thumbs.
 */
using UnityEngine;

public class InputParser : MonoBehaviour
{
    protected Transform CurrentMouseDown = null;
    void Update()
    {
        // Releases are checked before presses in the same frame, and nothing is clicked while
        // LevelLoader.IsLoading is set.
        if (Input.GetMouseButtonUp(0)&&!LevelLoader.IsLoading)
        {
            RaycastHit hitMain = new RaycastHit();
            if (Physics.Raycast(this.camera.ScreenPointToRay(Input.mousePosition), out hitMain))
            {
                if (hitMain.collider.transform == CurrentMouseDown)
                { 
                    
                    if (hitMain.collider.GetComponent<SimpleButton>() != null)
                    {
                        // A SimpleButton's data callback runs before its plain callback. A
                        // collider carrying both SimpleButton and Button runs both blocks.
                        if (hitMain.collider.GetComponent<SimpleButton>().OnClickWithData != null)
                            hitMain.collider.GetComponent<SimpleButton>().OnClickWithData(
                                hitMain.collider.GetComponent<SimpleButton>().Data);

                        if (hitMain.collider.GetComponent<SimpleButton>().OnClick != null)
                        {
                            hitMain.collider.GetComponent<SimpleButton>().OnClick();
                        }
                        if (NewMainMenu.Instance != null)
                        {
                            // The time scale is 1 only around the sound call and is left at 0
                            // afterward whenever a menu instance exists.
                            Time.timeScale = 1;
                            AudioSource.PlayClipAtPoint(NewMainMenu.Instance.ClickSound, Vector3.zero, PlayerData.GetSoundVolume());
                            Time.timeScale = 0;
                        }
                        if (NewPauseMenu.Instance != null)
                        {
                            Time.timeScale = 1;
                            AudioSource.PlayClipAtPoint(NewPauseMenu.Instance.ClickSound, Vector3.zero, PlayerData.GetSoundVolume());
                            Time.timeScale = 0;
                        }
                    }

                    if (hitMain.collider.GetComponent<Button>() != null && hitMain.collider.GetComponent<Button>().OnClick != null)
                    {
                        hitMain.collider.GetComponent<Button>().OnClick();
                        if (NewMainMenu.Instance != null)
                        {
                            Time.timeScale = 1;
                            AudioSource.PlayClipAtPoint(NewMainMenu.Instance.ClickSound, Vector3.zero, PlayerData.GetSoundVolume());
                            Time.timeScale = 0;
                        }
                        if (NewPauseMenu.Instance != null)
                        {
                            Time.timeScale = 1;
                            AudioSource.PlayClipAtPoint(NewPauseMenu.Instance.ClickSound, Vector3.zero, PlayerData.GetSoundVolume());
                            Time.timeScale = 0;
                        }
                    }
                }
            }
        }

        // Throttle and brake are reset every frame and set back to 1 only while some touch ray
        // hits their area, so lifting the finger releases them.
        ThrottleArea.Value = 0;
        BrakeArea.Value = 0;

        foreach (Touch touch in Input.touches)
        {
            RaycastHit hitTouchMain = new RaycastHit();
            if (Physics.Raycast(this.camera.ScreenPointToRay(touch.position), out hitTouchMain))
            {
                // For one touch the checks go throttle, then brake, then Controller.
                // Controller.MouseDown is set here, but this class never clears it.
                if (hitTouchMain.collider.GetComponent<ThrottleArea>() != null)
                {
                    ThrottleArea.Value = 1;
                }
                else
                    if (hitTouchMain.collider.GetComponent<BrakeArea>() != null)
                    {
                        BrakeArea.Value = 1;
                    }
                    else
                        if (hitTouchMain.collider.GetComponent<Controller>() != null)
                        {
                            hitTouchMain.collider.GetComponent<Controller>().MouseDown = true;
                            hitTouchMain.collider.GetComponent<Controller>().Touch = touch.fingerId;
                        }
                
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
           
            // Each press forgets the last pressed button, so a press elsewhere clicks nothing.
            CurrentMouseDown = null;

            RaycastHit hitMain = new RaycastHit();
            if (Physics.Raycast(this.camera.ScreenPointToRay(Input.mousePosition), out hitMain))
            {
                // A color picker gets the world hit point. This check stands apart from the chain
                // below, so a collider that also has a slider thumb or button is handled there
                // too.
                if (hitMain.collider.GetComponent<ColorPicker>() != null)
                {
                    hitMain.collider.GetComponent<ColorPicker>().Select(hitMain.point);
                }
                // A slider thumb takes priority over a button on the same collider, so that
                // collider never becomes a click target.
                if (hitMain.collider.GetComponent<SliderThumb>() != null)
                { 
                    hitMain.collider.GetComponent<SliderThumb>().Selected = true;
                }
                else
                if (hitMain.collider.GetComponent<SimpleButton>() != null
                 || hitMain.collider.GetComponent<Button>() != null)
                {
                  
                    CurrentMouseDown = hitMain.collider.transform;
                }
            }
        }
    }
}
