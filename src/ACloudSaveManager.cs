/*
 * Abstract base for platform cloud-save backends. Subclasses supply Initialize, RequestSave,
 * UploadSave and ShowCloudSaveUI. The shared code reads the local ES3 save file as bytes for
 * upload, writes received bytes back into that file, and retries a save request while tracking
 * three public status flags.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public abstract class ACloudSaveManager
{
	/// <summary>
	/// Set by ApplyRawData on every call, whether or not it succeeds; the retry coroutine waits on
	/// this flag and clears it after a failed attempt.
	/// </summary>
	public bool LoadFinished;
	/// <summary>
	/// Set whenever the save manager chain exists, even when the received data is empty.
	/// </summary>
	public bool LoadSuccessful;
	public bool CloudInitialized;

	public abstract void Initialize();

	public abstract void RequestSave();
	public abstract void UploadSave();

	public abstract void ShowCloudSaveUI();

	public byte[] GetRawData()
	{
		GolfManager manager = GolfManager.Instance;
		if (manager == null) return null;

		SaveManager save = manager.Save;
		if (save == null || save.SaveFile == null) return null;

		var rawBytes = save.SaveFile.LoadRawBytes();
		Debug.Log($"SaveFile - RawBytes: {Encoding.ASCII.GetString(rawBytes)}");
		Debug.Log("File Length " + rawBytes.Length);

		// The loaded bytes are copied into a new array, so the caller gets its own buffer.
		var finalRawBytes = new byte[rawBytes.Length];
		rawBytes.CopyTo(finalRawBytes, 0);
		return finalRawBytes;
	}

	public void ApplyRawData(byte[] data)
    {
		if (GolfManager.Instance != null && GolfManager.Instance.Save != null && GolfManager.Instance.Save.SaveFile != null)
        {
			ES3File file = GolfManager.Instance.Save.SaveFile;

			var stringSave = Encoding.ASCII.GetString(data);
			Debug.Log("Applying this save:" + stringSave);
			Debug.Log($"Save: {stringSave}");
			Debug.Log("Save Length: " + stringSave.Length);
			// Empty data leaves the local file unchanged but still counts as a successful load.
			if (stringSave.Length > 0)
			{
				file.SaveRaw(data, file.settings);
				file.Sync();
			}
			else
			{
				Debug.Log("Received empty cloud save file");
			}

			LoadSuccessful = true;
			Debug.Log("LoadSuccessful: " + LoadSuccessful);
		}
		else
        {
			Debug.LogError("Something is wrong with save manager");
        }

		Debug.Log("ApplyRawData - Load Finished");
		LoadFinished = true;
	}

	public IEnumerator RequestSaveMultipleTimes()
	{
		// There are up to five attempts. Each waits for LoadFinished, so the flag must be false
		// beforehand or the wait ends at once.
		for (int i = 0; i < 5; i++)
		{
			Debug.Log("Requesting save... " + i + " time");
			RequestSave();

			Debug.Log("Checking LoadSuccessful: " + LoadSuccessful);

			yield return new WaitUntil(() => LoadFinished);

			if(LoadSuccessful)
            {
				Debug.Log("Cloud initialization - Success!");
				LoadFinished = true;
				CloudInitialized = true;
				yield break;
            }
			else
            {
				LoadFinished = false;
            }
		}

		CloudInitialized = false;
		Debug.Log("Cloud initialization - Failure...");
	}
}
