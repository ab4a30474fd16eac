/*
 * Base for setting rows; ArrowClick receives arrow steps and does nothing unless overridden.
 */
using UnityEngine;

public class BaseSetting : MonoBehaviour {

	void Start () {
		
	}
	public virtual void ArrowClick(int left)
    {
        
    }
}
