/*
 * Shield prop that breaks when damage is called: it spawns the break effect at the render child's
 * position, plays the break sound and destroys itself. It also broadcasts its instance ID on the
 * clear-catch event, which UnitCatch listeners use to remove that key from their trigger caches.
 * When it is destroyed, OnDestroy dispatches a destroy event carrying the unit's identify.
 */
namespace FenteDor.Unit.Props
{
    using UnityEngine;
    using PropsInfo = Level.ScriptableObjects.PropsInfo;
    using FenteDor.Level;

    /// <summary>
    /// 护盾
    /// </summary>
    public class PropsShiled : PropsBase
    {
        [SerializeField, Tooltip("护盾破裂动画Prefab")] GameObject BrokenPrefab;

        private void Start()
        {
            var renderer = transform.Find("Render/body").GetComponent<SpriteRenderer>();
            var unitController = GetComponent<UnitControl>();
            // The shield body is drawn 60 orders above the unit's own base order, so it sits over
            // the unit's sprites.
            renderer.sortingOrder = unitController.baseOrder() + 60;
        }

        public void damage()
        {
            // Render's local offset is scaled by localScale.x to get a world offset; for example,
            // offset (0, 0.5) at scale 2 puts the effect 1 unit above the shield.
            var shiledBrokenEffectPos = transform.Find("Render").localPosition *
                transform.localScale.x;
            {
                var brokeEffectInst = GameObject.Instantiate(BrokenPrefab);
                brokeEffectInst.transform.position = transform.position + shiledBrokenEffectPos;
                brokeEffectInst.transform.localScale = Vector3.one;

                mUnitControl.playAudio(PropsAudioType.Snd_break_dunpai);
                // Unity defers Destroy to the end of the frame, so gameObject is still usable for
                // the broadcast on the next line.
                GameObject.Destroy(this.gameObject);
                EventCenter.Broadcast<int>(EGameEvent.Boom_destroyClearCatchState, gameObject.GetInstanceID());
            }
        }
        void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.BoomDestroyEvent, mUnitControl.identify);
        }
    }
}
