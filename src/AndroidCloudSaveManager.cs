/*
 * Android cloud-save backend; every override has an empty body.
 */
using UnityEngine;

public class AndroidCloudSaveManager : ACloudSaveManager
{
	public override void Initialize()
    {
    }

    public override void RequestSave()
    {
    }

	public override void UploadSave()
	{
	}

	public override void ShowCloudSaveUI()
    {
    }
}
