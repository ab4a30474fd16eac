/*
 * Shows the name of the latest key or button pressed in an on-screen box.
 */
using UnityEngine;

public class Test_Xbox : MonoBehaviour {

    string currentButton;
    float aa;
    float wheel;
    void Start () {
	}
	
	void Update () {
        // Scans every KeyCode each frame. When several are pressed in the same frame, the last one
        // in enum order wins.
        System.Array values = System.Enum.GetValues (typeof(KeyCode));
        for (int i=0; i<values.Length; i++) {
            if(Input.GetKeyDown((KeyCode)values.GetValue(i))) {    
                currentButton = values.GetValue(i).ToString();
            }
        }
    }

    void OnGUI() {
        GUI.TextArea(new Rect(0,0,250,40), "Current Button : " + currentButton);
    }
}
