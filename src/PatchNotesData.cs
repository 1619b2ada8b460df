/*
 * Editor-created asset holding a version number plus patch notes and known issues as multi-line
 * text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PatchNotes", menuName = "GolfPeaks/New Patch Notes", order = 200)]
public class PatchNotesData : ScriptableObject
{
    public int VersionNumber = 1;

    [Multiline(20)]
    public string Notes = string.Empty;

    [Multiline(5)]
    public string KnownIssues = string.Empty;
}
