/*
 * Counts clicks into a Text through Click, and logs a fixed message on pointer clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FenteDor.UI
{
    public class TestButton : MonoBehaviour , IPointerClickHandler
    {
        private int a;
        public Text text;
        void Start()
        {

        }

        void Update()
        {
        }
        public void Click()
        {
            // Each call increments the counter and displays it, starting from 1.
            a++;
            text.text = a.ToString();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("dianji le    ");
        }
    }
}
