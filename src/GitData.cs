/*
 * ScriptableObject asset holding one commit hash string, created from the editor menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AndroidVersionData", menuName = "CICD/AndroidVersionData", order = 1)]
public class GitData : ScriptableObject
{
    public string CommitHash = "";
}
