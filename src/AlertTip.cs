/*
 * Shows a text alert for three seconds: Init activates the object and sets the text, then Update
 * counts down and clears the text and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertTip : MonoBehaviour {
    public Text alert;

    private bool initSuccess;
    public float showTime=3;

    public void Init(string _text)
    {

        gameObject.SetActive(true);
        alert.text = _text;
        showTime = 3;
        initSuccess = true;
    }

	// Update is called once per frame
	void Update () {
        if (!initSuccess) return;

        showTime-=Time.deltaTime;
	    if(showTime<=0)
        {
            alert.text = string.Empty;
            initSuccess = false;
            this.gameObject.SetActive(false);
        }
	}
}
