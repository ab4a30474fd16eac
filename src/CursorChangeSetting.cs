/*
 * Manages the mouse cursor. While the pointer is over a UI element, the custom cursor texture is
 * shown and the cursor is hidden after 5 seconds without movement. When the pointer leaves UI, the
 * system default cursor is restored once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class CursorChangeSetting:MonoBehaviour
{
        Texture2D   mTexture;
        Vector3     mMousPos;
        float       mTime;
        /// <summary>
        /// True while the pointer was last seen off UI elements, so the cursor swap runs only on
        /// each transition rather than every frame.
        /// </summary>
        bool        mIsOverSide = false;
    private void Awake()
    {
        mTexture = Resources.Load<Texture2D>("UI/Sprites/Cursor/Cursor");    
    }

    void Start()
    {
        // Vector2.zero puts the click hotspot at the texture's top-left corner.
        Cursor.SetCursor(mTexture, Vector2.zero, CursorMode.Auto);
        mMousPos   = Input.mousePosition;
    }

    void Update()
    {
        if(EventSystem.current.IsPointerOverGameObject()==true)
        {
            if(mIsOverSide==true)
            {
                Cursor.SetCursor(mTexture, Vector2.zero, CursorMode.Auto);
                mIsOverSide = false;
            }
            Vector3 currentMosPos = Input.mousePosition;
            // Idle time accumulates only while the position is unchanged. Any movement resets the
            // timer and shows the cursor again.
            if (currentMosPos == mMousPos)
            {
                mTime += Time.deltaTime;
                if (mTime >= 5.0f)
                {
                    Cursor.visible = false;
                }
            }
            else
            {
                mTime = 0.0f;
                mMousPos = currentMosPos;
                if (Cursor.visible == false)
                {
                    Cursor.visible = true;
                }
            }
        }
        else
        {
            // Passing null reverts to the system cursor, shown again unless pad mode locked it.
            // The idle timer restarts so hiding begins from zero on return to UI.
            if (mIsOverSide == false)
            {
                mIsOverSide = true;
                mTime = 0f;
                if (Cursor.lockState != CursorLockMode.Locked)
                    Cursor.visible = true;
                Cursor.SetCursor(null,Vector2.zero,CursorMode.Auto);
            }
        }
    }
}
