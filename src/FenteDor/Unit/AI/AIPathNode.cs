/*
 * Holds a facing condition and action list for a computer player's path node, and picks one action
 * at random.
 */
using System.Collections.Generic;
using FenteDor.Unit.Props;
using UnityEngine;

namespace FenteDor.Unit.AI
{
    public class AIPathNode : MonoBehaviour
    {
        
        [SerializeField]
        [TooltipAttribute("触发条件，Player的朝向，True朝右")]
        private bool mFaceRight = true;
        [SerializeField]
        [TooltipAttribute("可以选择的动作列表")]
        private List<AIAction> mActionList = new List<AIAction>();



        private AIAction getAction()
        {
            // Unity's integer Range excludes the max, so the index is valid whenever the list is
            // non-empty.
            int index = Random.Range(0, mActionList.Count);
            return mActionList[index];
        }
        
    }
}
