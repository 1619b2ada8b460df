/*
 * iOS cloud-save backend; all four overrides have empty bodies, and it exposes a SAVE_NAME
 * constant.
 */
using UnityEngine;

public class IOSCloudSaveManager : ACloudSaveManager
{
    public override void Initialize()
    {
    }

    public const string SAVE_NAME = "Golf";

    public override void RequestSave()
    {
    }

    public override void ShowCloudSaveUI()
    {
    }

    public override void UploadSave()
    {
    }
}
