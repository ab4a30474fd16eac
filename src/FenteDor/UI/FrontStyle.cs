/*
 * Types a translated string into a Text one letter at a time, with a " -" marker after the typed
 * part. When the count is reached, the full text is shown without the marker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace FenteDor.UI
{
    /// <summary>
    /// 文字渐显效果
    /// </summary>
    public class FrontStyle : MonoBehaviour
    {
        string words;
        bool isActive;
        float timer;
        Text myText;
        int currentPos;
        int mCharCount;
        /// <summary>
        /// Despite the name, this holds seconds per letter, and the timer is compared against it.
        /// </summary>
        float charsPerSecond = 0.001f;
        string mNoticeChar = " -";

        void Update()
        {
            OnStartWriter();
        }

        public void StartEffect(string text, float duration, int exceptCount = 0)
        {
            timer = 0;
            currentPos = 0;
            isActive = true;
            // duration becomes the delay between letters, unless it is smaller than the current
            // interval.
            charsPerSecond = Mathf.Max(duration, charsPerSecond);
            myText = GetComponent<Text>();
            words = Singleton<Localization>.Instance.translate(text);
            // The count comes from the untranslated key's length, capped at the translated
            // text's length, less exceptCount.
            mCharCount = Mathf.Min(text.Length, words.Length) - exceptCount;
            myText.text = string.Empty;
        }

        void OnStartWriter()
        {
            if (isActive)
            {
                timer += Time.deltaTime;
                // The timer resets to zero, so at most one letter appears per frame. For "Hello"
                // at 0.05 s per letter, "H -" shows at 0.05 s and the full "Hello" at 0.25 s.
                if (timer >= charsPerSecond)
                {
                    timer = 0;
                    currentPos += 1;
                    string tempWords = words.Substring(0, currentPos);
                    tempWords += mNoticeChar;
                    myText.text = tempWords;
                    if (currentPos >= mCharCount)
                    {
                        OnFinish();
                    }
                }
            }
        }

        void OnFinish()
        {
            isActive = false;
            timer = 0f;
            currentPos = 0;
            myText.text = words;
        }
    }
}
