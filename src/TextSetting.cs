/*
 * Keeps two arrow objects on either side of a Text, 25 units past half its preferred width, and
 * moves them again whenever the text changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSetting : MonoBehaviour
{

    public GameObject mLeftArrow;
    public GameObject mRightArrow;

    private Text mSelfText;
    private string oldString;
    private void OnEnable()
    {
        // Makes the rect's width follow the text.
        ContentSizeFitter a = gameObject.AddComponent<ContentSizeFitter>();
        a.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

        mSelfText = GetComponent<Text>();

      oldString = mSelfText.text;
        // Example: a preferred width of 200 puts the arrows at x - 125 and x + 125. They are
        // placed from this object's local position, so they line up only if they share its parent.
        float mPos = mSelfText.preferredWidth / 2;

        mLeftArrow.transform.localPosition = new Vector3(transform.localPosition.x - mPos-25, transform.localPosition.y, transform.localPosition.z);
        mRightArrow.transform.localPosition = new Vector3(transform.localPosition.x + mPos + 25, transform.localPosition.y, transform.localPosition.z);
    }
    private void Update()
    {
        if(mSelfText.text != oldString)
        {
            oldString = mSelfText.text;
            float mPos = mSelfText.preferredWidth / 2;
            
            mLeftArrow.transform.localPosition = new Vector3(transform.localPosition.x - mPos -25, transform.localPosition.y, transform.localPosition.z);
            mRightArrow.transform.localPosition = new Vector3(transform.localPosition.x + mPos +25, transform.localPosition.y, transform.localPosition.z);
        }
    }


}
