/*
 * Spawns explosion effect prefabs and applies blast effects to characters and props caught in the
 * blast area. A circular blast is a single effect plus one overlap check for characters and one
 * for props. A rectangular blast is a coroutine that fires a central blast, then pairs of smaller
 * blasts stepping outward left and right after each delay. Character checks run on every client,
 * while prop checks run only on the host. `clear` stops every pending rectangular sequence, and it
 * also runs when the component is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using FenteDor.Net;
using FenteDor.Unit;
using FenteDor.Unit.Props;
using FenteDor.Unit.Character;
using FenteDor.Unit.Boom;

namespace FenteDor
{
    /// <summary>
    /// Singleton that owns the explosion prefab paths and the coroutines of any rectangular blast
    /// still in progress.
    /// </summary>
    public class BoomEffectManager : MonoSingleton<BoomEffectManager>
    {
        /// <summary>
        /// Used only by `CreateBoomExplodeEditor`, which bypasses the dictionary lookup.
        /// </summary>
        private string boomAnimPath = "Prefab/Boom/Explode/BoomExplode";
        /// <summary>
        /// Maps a damage-area shape to the Resources path of its effect prefab and is filled in
        /// `Awake`; a shape with no entry would throw on lookup.
        /// </summary>
        private Dictionary<Boom.BoomDamageArea, string> mBoomAnimPathDic = new Dictionary<Boom.BoomDamageArea, string>();
        

        /// <summary>
        /// Overrides the singleton's `Awake` to register one prefab path per supported area shape,
        /// circle and rectangle.
        /// </summary>
        public override void Awake()
        {
            mBoomAnimPathDic.Add(Boom.BoomDamageArea.BDA_Cricle, "Prefab/Boom/Explode/BoomExplode");
            mBoomAnimPathDic.Add(Boom.BoomDamageArea.BDA_Rectangle, "Prefab/Boom/Explode/BoomRectangleExplode");
        }

        void OnDestroy()
        {
            clear();
        }

        /// <summary>
        /// Cancels every rectangular sequence started by this component, so no later waves spawn;
        /// the round manager calls this before destroying a level.
        /// </summary>
        public void clear()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// The effect's scale includes `showFactor`, but the hit radius and push use only
        /// `boomRadius * scale`. Example: radius 2, scale 1.5, showFactor 0.5 gives a visual factor
        /// of 1.5 but a hit radius of 3.
        /// </summary>
        public void CreateBoomExplode(Vector3 pos, float boomRadius, float scale, float showFactor, Vector2 boomEffect)
        {
            GameObject GC = Object.Instantiate(Resources.Load(mBoomAnimPathDic[Boom.BoomDamageArea.BDA_Cricle])) as GameObject;
            GC.transform.localScale *= scale * boomRadius * showFactor;
            GC.transform.position = pos;
            // Characters are checked on every client, while `DetectBoom` returns early unless this
            // client is the host.
            DetectPlayer(pos, boomRadius * scale, boomEffect * scale);
            DetectBoom(pos, boomRadius * scale, boomEffect * scale);
            
            MonoSingleton<AudioManager>.Instance.propsAudio(PropsAudioType.Snd_boom);            
        }


        /// <summary>
        /// The sound plays once for the whole sequence; each wave only spawns effects and runs hit
        /// checks.
        /// </summary>
        public void CreateBoomRectangleExplode(Vector3 pos, Vector2 size, Vector2 scale, float showFactor, float offsetFactor, float gapTime, Vector2 boomEffect, int attenuateCount, float attenuateHeight)
        {
            MonoSingleton<AudioManager>.Instance.propsAudio(PropsAudioType.Snd_boom2);
            StartCoroutine(createRectBoom(pos, size, scale, showFactor, offsetFactor, gapTime, boomEffect, attenuateCount, attenuateHeight));
        }

        /// <summary>
        /// Fires one full-size blast at `pos`, then for each remaining count waits `gapTime` and
        /// fires a mirrored pair. Each pair steps a further `size.x * offsetFactor` outward and
        /// shrinks by a factor of `(1 - attenuateHeight)`. That makes `1 + 2 * (attenuateCount -
        /// 1)` blasts in all, and only the first when `attenuateCount` is 1 or less.
        /// </summary>
        private IEnumerator createRectBoom(Vector3 pos, Vector2 size, Vector2 scale, float showFactor, float offsetFactor, float gapTime, Vector2 boomEffect, int attenuateCount, float attenuateHeight)
        {
            // Horizontal step between waves. Example: size.x 2 with offsetFactor 0.5 steps 1 unit
            // per wave.
            float offsetX = size.x * offsetFactor;

            CreateBoomRectangleExplode(pos, size, scale, showFactor, boomEffect);
            int count = 1;
            // The y set here is replaced a few lines down by the value derived from the shrink in
            // height.
            Vector3 pos1 = new Vector3(pos.x + offsetX, pos.y - scale.y * attenuateHeight, pos.z);

            // The blast height is `scale.y * showFactor * size.y`. Lowering each wave's centre by
            // half the height lost keeps the lower edge of that height level with the previous
            // blast.
            float preScale = scale.y * showFactor * size.y;
            scale *= 1 - attenuateHeight;
            float currScale = scale.y * showFactor * size.y;
            // Trace with size (2,4), scale (1,1), showFactor 1, attenuateHeight 0.25: preScale 4,
            // currScale 3, so the first pair sits at y = -0.5 and x = ±1.
            pos1.y = pos.y - (preScale - currScale) * 0.5f;

            while (count < attenuateCount)
            {
                // Each wait is a yield point; `clear` stopping the coroutine here ends the
                // sequence before its next pair.
                yield return new WaitForSeconds(gapTime);
               
                CreateBoomRectangleExplode(pos1, size, scale, showFactor, boomEffect);
                // The same position vector is reused for both sides: the right-hand blast spawns
                // first, then x is mirrored to the left.
                pos1.x = pos.x - offsetX;
                CreateBoomRectangleExplode(pos1, size, scale, showFactor, boomEffect);
               
                offsetX += size.x * offsetFactor;
                pos1.x = pos.x + offsetX;

                preScale = currScale;
                scale *= 1 - attenuateHeight;
                currScale = scale.y * showFactor * size.y;
                // Continuing the trace: the next pair is at x = ±2, scale 0.5625, y = -0.5 - (3 -
                // 2.25) * 0.5 = -0.875.
                pos1.y = pos1.y - (preScale - currScale) * 0.5f;
                ++count;
            }
        }

        /// <summary>
        /// Spawns one rectangular blast. The hit box is `size` scaled per axis, but the effect is
        /// scaled uniformly by the x factor only. Example: size (2,4), scale (0.75,0.75),
        /// showFactor 1 gives a 1.5 by 3 box and a visual factor of 1.5.
        /// </summary>
        public void CreateBoomRectangleExplode(Vector3 pos, Vector2 size, Vector2 scale, float showFactor, Vector2 boomEffect)
        {
            GameObject GC = Object.Instantiate(Resources.Load(mBoomAnimPathDic[Boom.BoomDamageArea.BDA_Rectangle])) as GameObject;

            Vector2 tmpScale = new Vector2(size.x * scale.x, size.y * scale.y);

            Vector3 lc = GC.transform.localScale;
            lc *= tmpScale.x * showFactor;
            GC.transform.localScale = lc;        
            GC.transform.position = pos;
            // The push strength is scaled per axis by the same factors as the box, so smaller
            // waves push more weakly.
            Vector2 tmpBoomEffect = new Vector2(boomEffect.x * scale.x, boomEffect.y * scale.y);
            DetectPlayerWithRect(pos, tmpScale, tmpBoomEffect);
            DetectBoomWithRect(pos, tmpScale, tmpBoomEffect);
        }

        /// <summary>
        /// 测试用范围
        /// </summary>
        public void CreateBoomExplodeEditor(Vector3 pos, float boomRadius, float scale, float showFactor, Vector2 boomEffect)
        {
            // Spawns only the visual, with no character or prop checks.
            GameObject GC = Object.Instantiate(Resources.Load(boomAnimPath)) as GameObject;
            GC.transform.localScale *= scale * boomRadius * showFactor;
            GC.transform.position = pos;
        }

        /// <summary>
        /// Host-only so prop motion is decided in one place. Props being held or of the missile
        /// type are left untouched.
        /// </summary>
        private void DetectBoom(Vector3 pos, float radius, Vector2 boomEffect)
        {
            if(!CustomSteamClient.Instance.isHost())
            {
                return;
            }
            // With a zero direction the cast does not travel, so it returns colliders overlapping
            // the circle at `pos`; the distance has no effect.
            RaycastHit2D[] Result = Physics2D.CircleCastAll(pos, radius, Vector2.zero, 10000.0f, (int)GameDefine.propsLayerMask());
            for (int i = 0; i < Result.Length; ++i)
            {
                PropsBase prop = Result[i].collider.gameObject.GetComponentInParent<PropsBase>();
                if (prop.isBeCatch() || prop.getCurType() == Level.PropsType.PT_Missile)
                    continue;
                prop.setEffect(pos, boomEffect);
            }

        }

        private void DetectBoomWithRect(Vector3 pos, Vector2 size, Vector2 boomEffect)
        {
            if (!CustomSteamClient.Instance.isHost())
            {
                return;
            }
            // A zero angle keeps the box axis-aligned; as with the circle, a zero direction makes
            // this an overlap test at `pos`.
            RaycastHit2D[] Result = Physics2D.BoxCastAll(pos, size, 0.0f, Vector2.zero, 10000.0f, (int)GameDefine.propsLayerMask());
            for (int i = 0; i < Result.Length; ++i)
            {
                PropsBase prop = Result[i].collider.gameObject.GetComponentInParent<PropsBase>();
                if (prop.isBeCatch() || prop.getCurType() == Level.PropsType.PT_Missile)
                    continue;
                prop.setEffect(pos, boomEffect);
            }
        }

        /// <summary>
        /// Pushes or hurts every character whose collider overlaps the circle, on every client.
        /// </summary>
        void DetectPlayer(Vector3 pos, float radius, Vector2 boomEffect)
        {
            // Builds a single-layer bitmask from the layer's index, for example index 8 gives 256.
            int layerMask = 1 << LayerMask.NameToLayer("Character");
            RaycastHit2D[] Result = Physics2D.CircleCastAll(pos, radius, Vector2.zero, 10000.0f, layerMask);
            for (int i = 0; i < Result.Length; ++i)
            {
                // Colliders may sit on child objects, so the owning character is searched upward
                // from the hit collider's object.
                CharacterBase player = Result[i].collider.gameObject.GetComponentInParent<CharacterBase>();
                if (player != null)
                {
                    player.BoomDamage(pos, boomEffect);
                }
            }
        }

        /// <summary>
        /// Rectangle counterpart of `DetectPlayer`, using an axis-aligned box centred on `pos`.
        /// </summary>
        private void DetectPlayerWithRect(Vector3 pos,Vector2 size, Vector2 boomEffect)
        {
            int layerMask = 1 << LayerMask.NameToLayer("Character");
            RaycastHit2D[] Result = Physics2D.BoxCastAll(pos, size, 0.0f, Vector2.zero, 10000.0f, layerMask);
            for (int i = 0; i < Result.Length; ++i)
            {
                CharacterBase player = Result[i].collider.gameObject.GetComponentInParent<CharacterBase>();
                if (player != null)
                {
                    player.BoomDamage(pos, boomEffect);
                }
            }
        }
        
    }
}
