/*
 * Plays a one-shot collect animation that shows a sprite and text, positioning and later
 * destroying its parent object.
 */
using UnityEngine;
using TMPro;

namespace Briletec
{
	public class ItemCollectEffectView : MonoBehaviour
	{
		private static int ItemCollecttHash = Animator.StringToHash("ItemCollect");

		public TextMeshPro CollectText;

        public SpriteRenderer SpriteRenderer;

        private Animator animatior;

        void Awake()
        {
            animatior = GetComponent<Animator>();
        }

        public void Play(Vector3 pos, Sprite sprite, string text = "")
        {
            // The parent, not this object, is moved, so the view expects to sit under a container.
            transform.parent.position = pos;
            SpriteRenderer.sprite = sprite;
            CollectText.text = text;
            animatior.Play(ItemCollecttHash);
        }

        /// <summary>
        /// Destroys the whole parent, which ends the effect.
        /// </summary>
        public void CollectAnimationComplete()
        {
            Destroy(transform.parent.gameObject);
        }

	}
}
