using UnityEngine;
using UnityEngine.UI;

namespace Actions
{
	/// <summary>
	/// Fades the target's alpha from its current value: its CanvasGroup if it has one, otherwise
	/// every SpriteRenderer and UI Graphic on it and its children.
	/// </summary>
	public abstract class Fade : Action
	{
		private readonly float _toAlpha;
		private CanvasGroup _group;
		private SpriteRenderer[] _sprites;
		private Graphic[] _graphics;
		private float[] _startAlphas;

		protected Fade(float time, float toAlpha) : base(time)
		{
			_toAlpha = toAlpha;
		}

		protected override void OnBegin()
		{
			_group = Target.GetComponent<CanvasGroup>();
			if (_group != null)
			{
				_startAlphas = new[] { _group.alpha };
				return;
			}
			_sprites = Target.GetComponentsInChildren<SpriteRenderer>(true);
			_graphics = Target.GetComponentsInChildren<Graphic>(true);
			_startAlphas = new float[_sprites.Length + _graphics.Length];
			for (int i = 0; i < _sprites.Length; i++)
			{
				_startAlphas[i] = _sprites[i].color.a;
			}
			for (int i = 0; i < _graphics.Length; i++)
			{
				_startAlphas[_sprites.Length + i] = _graphics[i].color.a;
			}
		}

		protected override void OnUpdate(float progress)
		{
			if (_group != null)
			{
				_group.alpha = Mathf.Lerp(_startAlphas[0], _toAlpha, progress);
				return;
			}
			for (int i = 0; i < _sprites.Length; i++)
			{
				if (_sprites[i] == null) continue;
				Color c = _sprites[i].color;
				c.a = Mathf.Lerp(_startAlphas[i], _toAlpha, progress);
				_sprites[i].color = c;
			}
			for (int i = 0; i < _graphics.Length; i++)
			{
				if (_graphics[i] == null) continue;
				Color c = _graphics[i].color;
				c.a = Mathf.Lerp(_startAlphas[_sprites.Length + i], _toAlpha, progress);
				_graphics[i].color = c;
			}
		}
	}

	/// <summary>
	/// Fades the target's alpha up to 1.
	/// </summary>
	public class FadeIn : Fade
	{
		private FadeIn(float time) : base(time, 1f)
		{
		}

		public static FadeIn Create(float time)
		{
			return new FadeIn(time);
		}
	}

	/// <summary>
	/// Fades the target's alpha down to 0.
	/// </summary>
	public class FadeOut : Fade
	{
		private FadeOut(float time) : base(time, 0f)
		{
		}

		public static FadeOut Create(float time)
		{
			return new FadeOut(time);
		}
	}
}
