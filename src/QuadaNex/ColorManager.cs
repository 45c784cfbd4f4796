using Sirenix.OdinInspector;
using UnityEngine;

namespace QuadaNex
{
	/// <summary>
	/// Colour lists set in the scene: balls, backgrounds and flicker.
	/// </summary>
	public class ColorManager : MonoSingleton<ColorManager>
	{
		[InfoBox("Цвета шаров")]
		public Color[] _bubbleColors;

		[InfoBox("Цвета фона (NGUI и камера)")]
		public Color[] _guiColors;

		[InfoBox("Цвета теней фона (TK2D)")]
		public Color[] _guiShadowyColors;

		[InfoBox("Цвета мерцания")]
		public Color[] _flickerColors;
	}
}
