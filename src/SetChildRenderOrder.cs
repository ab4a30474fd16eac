/*
 * Numbers this object's renderers and its children's consecutively from orderStart, in
 * GetComponentsInChildren order.
 */
using UnityEngine;
public class SetChildRenderOrder : MonoBehaviour
{
    public int orderStart = 0;

    public void ResetOrder()
    {
        Renderer[] rds = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rds.Length; i++)
        {
            rds[i].sortingOrder = orderStart + i;
        }
        Debug.Log("order finish!");
    }
   
}
