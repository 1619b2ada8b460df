/*
 * Callback delegate types for native interop, taking raw pointers with counts, a success flag, or
 * a buffer pointer and length.
 */
using UnityEngine;
using System;

public delegate void savedGameCallbackDelegate(IntPtr gamePtr); // ( ISavedGame* game )
public delegate void savedGamesCallbackDelegate(IntPtr gamesPtr, uint length); // ( ISavedGame* games, size_t length )
public delegate void boolCallbackDelegate(bool success);
public delegate void byteArrayPtrCallbackDelegate(IntPtr dataPtr, int length);
