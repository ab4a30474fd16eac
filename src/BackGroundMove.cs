/*
 * Scrolls a sprite without end by pairing it with a child copy placed one sprite width to its
 * left. Start builds the copy. Each Update moves the original, and once it has travelled one
 * scaled width the two trade places so tiles keep covering the view.
 */
using UnityEngine;

public class BackGroundMove : MonoBehaviour
{
    public Vector2 moveSpeed;

    private GameObject self;
    private GameObject clone;

    private bool isShowSelf = false;

	private Vector2 ScreenSize;
	private float ScaleFactor;

    private Vector2 iconPixelSize;  //icon pixel size on Screen

    private Transform NewParent;

    private float length;

    // Use this for initialization
    void Start()
    {
        iconPixelSize = GetComponent<SpriteRenderer>().size;
        ScreenSize.x = Screen.width / 100;
        ScreenSize.y = Screen.height / 100; 
        
        self = gameObject;
        clone = GameObject.Instantiate(self) as GameObject;
        var com = clone.GetComponent<BackGroundMove>();
        if(com != null)
        {
            // Removes the copied script so the copy neither moves on its own nor makes copies of
            // itself.
            Destroy(com);
        }
        clone.transform.SetParent(self.transform,false);
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localPosition -= new Vector3(iconPixelSize.x, 0f, 0f);

        length = iconPixelSize.x * transform.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {
        self.transform.Translate(moveSpeed*Time.deltaTime);

        var selfLocalPosition = self.transform.localPosition;
        // Example with width 10, scale 1 and parent at origin: at local x 10.05 the copy sits at
        // 0.05, so the original jumps to -9.95 and the copy is restored to 0.05, now ahead of it.
        // The check below moves the copy back behind once the original passes local x 0.3. Only
        // rightward travel wraps.
        if ( selfLocalPosition.x > length)
        {
            var clonePosition = clone.transform.position;
            var deltX = self.transform.position.x - clone.transform.position.x;
            self.transform.position = new Vector3(clonePosition.x - deltX, transform.position.y, 0);
            clone.transform.position = clonePosition;
        }
        var cloneLocalPositon = clone.transform.localPosition;
       
        if (cloneLocalPositon.x + self.transform.localPosition.x > iconPixelSize.x+0.3f)
        {
            clone.transform.localPosition = new Vector3(-iconPixelSize.x, 0, 0);
        }
    }
}
