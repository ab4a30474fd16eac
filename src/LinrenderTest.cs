/*
 * Draws a circle of radius r with n segments on a LineRenderer, placing n+1 points so the last
 * repeats the first and closes the loop.
 */
using UnityEngine;

public class LinrenderTest : MonoBehaviour
{
    public int n;
    public float r;
    public LineRenderer LR;
    // Use this for initialization
    void Start()
    {
        LR = GetComponent<LineRenderer>();
        LR.SetVertexCount(n + 1);
        for (int i = 0; i < n + 1; i++)
        {
            float a, b;
            // x uses sine and y uses cosine, so the circle starts at the top (0, r) and runs
            // clockwise. For n = 4 the points are (0,r), (r,0), (0,-r), (-r,0), (0,r). An n of 0
            // divides by zero and yields NaN positions.
            a = Mathf.Sin(360.0f * i / n * Mathf.Deg2Rad) * r;
            b = Mathf.Cos(360.0f * i / n * Mathf.Deg2Rad) * r;
            LR.SetPosition(i, new Vector3(a, b, 0));
        }
    }
}
