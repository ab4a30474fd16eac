/*
 * Switches an icon's sprite when any player comes close. Each frame, Update checks every non-null
 * player from LevelChoiceRule, picks sprite 1 if one is within mChangeColorDistance (inclusive)
 * and sprite 0 otherwise, and hands that index to updateRender. updateRender assigns the sprite
 * only when the index changes. A separate notice object can be shown or hidden on demand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenteDor.Lobby
{
	public class AIIconProps : MonoBehaviour
	{
        /// <summary>
        /// Needs at least two sprites: index 0 when no player is near, index 1 when one is.
        /// </summary>
        [SerializeField] private List<Sprite>			mIcons			= new List<Sprite>();
        [SerializeField] [Tooltip("变色距离")] 
        private float								mChangeColorDistance = 1.38f;

        private SpriteRenderer						mBody;
        private int									mIndex;
        private GameObject                          mAINotice;
        
        void Awake()
        {
            // The object must have children at Render/body (with a SpriteRenderer) and
            // Render/AINotice.
            mBody = transform.Find("Render/body").GetComponent<SpriteRenderer>();
            mAINotice = transform.Find("Render/AINotice").gameObject;
        }

		public void showAINotice(bool show = true)
		{
			if(mAINotice.activeSelf != show)
				mAINotice.SetActive(show);
		}

		void Update ()
        {
            int index = 0;
            
            List<Unit.Character.CharacterBase> allPlayers = MonoSingleton<LevelChoiceRule>.Instance.getAllPlayers();
            for (int i = 0; i < allPlayers.Count; i++)
            {
                if (allPlayers[i] == null)
                {
                    continue;
                }
                float distance = Vector3.Distance(transform.position,allPlayers[i].transform.position);
                // Inclusive: a player exactly 1.38 units away counts as near.
                if (distance - mChangeColorDistance <= 0)
                {
                    index = 1;
                    break;
                }
            }
            updateRender(index);
            
        }

        void updateRender(int index)
        {
            // mIndex starts at 0, so sprite 0 is never assigned by this method until index has
            // first become 1. Before that the renderer keeps the sprite it started with.
            if (mIndex == index)
            {
                return;
            }
            mIndex = index;
            mBody.sprite = mIcons[index];
        }
    }
}
