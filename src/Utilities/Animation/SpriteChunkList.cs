/*
 * Serializable titled group of SpriteChunk animations behind getters only; the list getter returns
 * the stored list itself, so callers can change its contents.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Utilities.Animation
{
    [System.Serializable]
    public class SpriteChunkList
    {
        [SerializeField]
        private string title;

        [SerializeField]
        private List<SpriteChunk> spriteChunkDataList;

        public string Title
        {
            get { return title; }
        }

        public List<SpriteChunk> SpriteChunkDataList
        {
            get { return spriteChunkDataList; }
        }
    }
}
