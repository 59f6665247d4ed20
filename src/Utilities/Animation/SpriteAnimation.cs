/*
 * Plays one chunk of a SpriteChunkList at a time, chosen by name; an unknown name leaves the
 * current animation as it is. Each Update adds the frame time and advances at most one frame once
 * DelayTime is reached. When GetAnimationFrame gives null for the next index, a looping chunk
 * returns to frame 0 and any other chunk stops on its last frame.
 */
using UnityEngine;

namespace Utilities.Animation
{
    /// <summary>
    /// Plays the named SpriteChunk of m_spriteChunkList frame by frame on the SpriteRenderer.
    /// </summary>
    public class SpriteAnimation : MonoBehaviour
    {
        public SpriteChunkList m_spriteChunkList;

        private SpriteChunk m_chunk;
        private int m_frame;
        private float m_time;

        public void ChangePlaying(string name)
        {
            SpriteChunk chunk = m_spriteChunkList.SpriteChunkDataList.Find(c => c.AnimationName == name);
            if (chunk == null) return;

            if (m_chunk != null) m_chunk.IsPlaying = false;
            m_chunk = chunk;
            m_chunk.IsPlaying = true;
            m_frame = 0;
            m_time = 0f;
            ShowFrame(m_chunk.GetAnimationFrame(0));
        }

        void Update()
        {
            if (m_chunk == null || !m_chunk.IsPlaying) return;

            m_time += Time.deltaTime;
            if (m_time < m_chunk.DelayTime) return;
            // Keeps the leftover time: with DelayTime 0.1 and 0.13 s gathered, the next frame
            // shows and 0.03 s carries over.
            m_time -= m_chunk.DelayTime;

            int next = m_frame + 1;
            Sprite sprite = m_chunk.GetAnimationFrame(next);
            if (sprite == null)
            {
                if (!m_chunk.Loop)
                {
                    m_chunk.IsPlaying = false;
                    return;
                }
                next = 0;
                sprite = m_chunk.GetAnimationFrame(0);
            }
            m_frame = next;
            ShowFrame(sprite);
        }

        protected virtual void ShowFrame(Sprite sprite)
        {
            GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }
}
