/*
 * Loops a swipe hint. The finger eases 350 local units to the right of its start, hides and snaps
 * back, waits 0.8 seconds, then repeats.
 */
using UnityEngine;
using UnityEngine.UI;

public class FingerSlider : MonoBehaviour {

    public Transform finger;

    Vector3 fingerPos;
    Vector3 fingerMovePos;

    bool isRestart = false;
    int stateID = 0;

    float fingerMoveDuration = 0.8f;

    void Awake()
    {
        fingerPos = finger.localPosition;
        // The target comes from the start pose captured here, so Init reuses the same path.
        fingerMovePos = new Vector3(fingerPos.x + 350, fingerPos.y, fingerPos.z);
    }

    public void Init()
    {
        finger.localPosition = fingerPos;
        finger.gameObject.SetActive(true);
    }

    void Update()
    {
        if(stateID==0)
        {
            if(!finger.gameObject.activeSelf)
            {
                finger.gameObject.SetActive(true);
            }
            // Each frame closes a fraction of the remaining gap (3 × deltaTime), so the finger
            // slows as it nears the target and never quite arrives. The 1-unit threshold below
            // ends the approach.
            finger.transform.localPosition += (fingerMovePos - finger.transform.localPosition) * Time.deltaTime * 3f;
            if((fingerMovePos-finger.localPosition).magnitude<1f)
            {
                stateID = 1;
                Hide();
            }
        }
        else if(stateID==1)
        {
            // Pause countdown. It is reset to 0.8 before going back to state 0, so every loop
            // waits the same time.
            fingerMoveDuration -= Time.deltaTime;
            if(fingerMoveDuration<=0)
            {
                fingerMoveDuration = 0.8f;
                stateID = 0;    
            }
        }
    }

    void Hide()
    {
        finger.gameObject.SetActive(false);
        finger.localPosition = fingerPos;
        isRestart = true;
    }
}
