/*
 * Tile flip and 90-degree rotation flags in bits 24 to 26, combinable.
 */
using UnityEngine;

[System.Flags]
public enum tk2dTileFlags
{
	None = 0x00,
	FlipX = (1 << 24),
	FlipY = (1 << 25),
	Rot90 = (1 << 26),
}
