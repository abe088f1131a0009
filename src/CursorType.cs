/*
 * Cursor kinds as integer codes: None is zero, Default through Question each hold a distinct power
 * of two from 1 to 16384, and Magic1 to Magic5 hold 257 to 261.
 */
using UnityEngine;

/// <summary>
/// Тип курсора.
/// </summary>
public enum CursorType {
	None						= 0,
	
	Default						= 1,
	Hand						= 2,
	Zoom						= 4,
	Use							= 8,
	Cutscene					= 16,
	
	Back						= 32,
	Left						= 64,
	Right						= 128,
	Up							= 256,
	Down						= 512,
	UpLeft						= 1024,
	DownRight					= 2048,
	UpRight						= 4096,
	DownLeft					= 8192,
	Question					= 16384,
	
	Magic1						= 257,
	Magic2						= 258,
	Magic3						= 259,
	Magic4						= 260,
	Magic5						= 261,
}
