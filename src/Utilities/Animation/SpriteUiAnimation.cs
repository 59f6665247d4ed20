using UnityEngine;
using UnityEngine.UI;

namespace Utilities.Animation
{
    /// <summary>
    /// SpriteAnimation that shows its frames on the UI Image.
    /// </summary>
    public class SpriteUiAnimation : SpriteAnimation
    {
        protected override void ShowFrame(Sprite sprite)
        {
            GetComponent<Image>().sprite = sprite;
        }
    }
}
