/*
 * Serializable music database entry that adds no fields of its own.
 */
using System;
using UnityEngine;

#region

#endregion

[Serializable]
public class CFPTMusicData : DBData
{
}
