/*
 * Gives a scene-placed prop the id mIndex on Start and registers it in PropsInSceneDatabase, which
 * throws if another object already uses that id.
 */
namespace FenteDor
{
    using FenteDor.Unit;
    using UnityEngine;

    public class AddSceneDatabase : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("在场景中的编号，不能重复")]
        private int mIndex = 1;

        void Start()
        {
            UnitControl uc = GetComponent<UnitControl>();
            uc.identify = mIndex.ToString();

            PropsInSceneDatabase.Instance.add(uc);
        }

        public int index
        {
            get { return mIndex; }
        }
    }
}
