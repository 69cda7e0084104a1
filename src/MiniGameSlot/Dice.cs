using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace MiniGameSlot
{
    public class Dice : MonoBehaviour
    {
        public UnityEvent rollFinishedEvent = new UnityEvent();

        /// <summary>
        /// Face shown; faces[value - 1] is its sprite when there is one
        /// </summary>
        public int value;
        public List<Sprite> faces = new List<Sprite>();
        public SpriteRenderer faceRenderer;

        /// <summary>
        /// Random faces shown before the die lands, each for faceTime seconds
        /// </summary>
        public int rollFaces = 10;
        public float faceTime = .05f;

        public IEnumerator Roll(int value)
        {
            int faceCount = faces.Count > 0 ? faces.Count : 6;
            for (int i = 0; i < rollFaces; i++)
            {
                ShowFace(Random.Range(1, faceCount + 1));
                yield return new WaitForSeconds(faceTime);
            }

            ShowFace(value);
            rollFinishedEvent.Invoke();
        }

        void ShowFace(int value)
        {
            this.value = value;
            if (faceRenderer != null && value >= 1 && value <= faces.Count)
            {
                faceRenderer.sprite = faces[value - 1];
            }
        }
    }
}
