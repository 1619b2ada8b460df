/*
 * Serializable size choices for stickers: small, medium or large.
 */
using UnityEngine;

namespace Agens.Stickers
{
	[System.Serializable]
	public enum StickerSize
	{
		Small,
		Medium,
		Large
	}
}
