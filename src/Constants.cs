/*
 * Game-wide constants for screen size, tile grid, gravity and version, plus a four-way DIRECTION
 * enum.
 */
using UnityEngine;

public static class Constants {

	public const int HIGH = 128;
	public const int WIDTH = 128;
	public const int PPU = 1;

	public const int TILESIZE = 8;
    public const int TILESIZE2 = 4;
	public const int ROWS = 14;
	/// <summary>
	/// 16 columns of 8-pixel tiles give 128 pixels, matching WIDTH; 14 rows give 112.
	/// </summary>
	public const int COLUMNS = 16;

	public const int GRAVITY = -250;
	public const int VERSION = 2;

	public const bool DEBUG = false;
}

public enum DIRECTION { LEFT, RIGHT, UP, DOWN };
