/*
 * Serializable description of one named sprite animation: its frame list, frame delay, loop flag
 * and a playing flag. Only IsPlaying is writable; every other value comes from serialized data.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Utilities.Animation
{
    [System.Serializable]
    public class SpriteChunk
    {
        [SerializeField]
        private string animationName;

        [SerializeField]
        private bool isPlaying;

        [SerializeField]
        private float delayTime;

        [SerializeField]
        private bool loop;

        [SerializeField]
        private List<Sprite> animationList;

        public bool Loop
        {
            get { return loop; }
        }

        public float DelayTime
        {
            get { return delayTime; }
        }

        public bool IsPlaying
        {
            get { return isPlaying; }
            set { isPlaying = value; }
        }

        public string AnimationName
        {
            get{ return animationName; }
        }

        /// <summary>
        /// Gets the animation frame sprite.
        /// </summary>
        /// <returns>The animation frame.</returns>
        /// <param name="frame">Frame.</param>
        public Sprite GetAnimationFrame(int frame)
        {
            if (frame >= animationList.Count) return null;
            return animationList[frame];
        }
    }
}
