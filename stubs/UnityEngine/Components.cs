// Stand-in for the Unity engine's assets, audio, animation and UI components (no Unity runs here):
// they hold the state that the scripts set and read, and draw, play or animate nothing.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>
    /// Its clips are blank placeholders of no length.
    /// </summary>
    public class Animation : Behaviour
    {
        public void Play()
        {
        }

        public void Play(string animation)
        {
        }

        public AnimationState PlayQueued(string animation)
        {
            return new AnimationState();
        }

        public void Rewind()
        {
        }

        public void Sample()
        {
        }

        public void Stop()
        {
        }
    }

    public class AnimationState
    {
        public float length;
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            return interactable;
        }

        /// <summary>
        /// True while its object is active in the hierarchy.
        /// </summary>
        public bool IsActive()
        {
            return gameObject.activeInHierarchy;
        }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Shadow : Behaviour
    {
        public Color effectColor;
    }
}
