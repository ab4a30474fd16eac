/*
 * A King bomb runs the base explosion and also spawns its own explosion prefab on the bomb, pushed
 * inward so that a box of mKingExplodeSize stays inside the screen. A Queen, with mKing false,
 * skips explosion creation entirely.
 */
using UnityEngine;
using FenteDor;
using FenteDor.Level;
namespace FenteDor.Unit.Boom
{
    public class BoomKing : Boom
    {
        [SerializeField, Tooltip("王炸独有的一个动画")]
        private GameObject mKingExplodePrefab;
        [SerializeField, Tooltip("王炸动画的大小")]
        private Vector2 mKingExplodeSize;
        [SerializeField, Tooltip("True是King， false是Queen")]
        private bool mKing=true;

        protected override void createBoomExplode()
        {
            if(!mKing){
                return;
            }
            base.createBoomExplode();

            Vector3 pos = transform.position;
            // Screen half extents are converted to world units with a factor of 0.01; a 1920 by
            // 1080 screen gives w = -9.6, e = 9.6, s = -5.4 and n = 5.4.
            float w = -Screen.width * 0.5f * 0.01f;
            float e = -w;
            float s = -Screen.height * 0.5f * 0.01f;
            float n = -s;
            GameObject go = Instantiate<GameObject>(mKingExplodePrefab);
            go.transform.localScale = Vector3.one;

            // Example: with size.x 4 and pos.x -9, the lower bound is -9.6 + 2 = -7.6, so pos.x
            // becomes -7.6.
            if (pos.x < mKingExplodeSize.x * 0.5f + w)
                pos.x = mKingExplodeSize.x * 0.5f + w;
            else if (pos.x > e - mKingExplodeSize.x * 0.5)
                pos.x = e - mKingExplodeSize.x * 0.5f;

            if (pos.y < mKingExplodeSize.y * 0.5f + s)
                pos.y = mKingExplodeSize.y * 0.5f + s;
            else if (pos.y > n - mKingExplodeSize.y * 0.5f)
                pos.y = n - mKingExplodeSize.y * 0.5f;
            go.transform.position = pos;
        }
    }
}
