/*
 * Uses the Android subclass to show that cloud raw data is exactly the save file's bytes, and that
 * applying remote bytes rewrites that file and is seen at once through the same SaveManager
 * instance.
 */
using System.IO;
using System.Text;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The cloud-save data path of ACloudSaveManager, through a platform subclass, over GolfManager's save in a temp folder.
/// </summary>
public class CloudSaveTests : Harness
{
    [Fact]
    public void RawDataIsTheSaveFileAndAppliedDataReplacesIt()
    {
        Engine.Reset();
        Engine.PersistentDataPath = Save;
        GolfManager.Instance.Initialize();
        SaveManager save = GolfManager.Instance.Save;
        save.LastPlayedLevel = "1-2";
        string path = Path.Combine(Save, SaveManager.SAVE_FILE_NAME);
        var cloud = new AndroidCloudSaveManager();

        Assert.Equal(File.ReadAllBytes(path), cloud.GetRawData());

        byte[] remote = Encoding.ASCII.GetBytes("{\"last_played_level\":\"2-2\"}");
        cloud.ApplyRawData(remote);
        Assert.Equal(remote, File.ReadAllBytes(path));
        Assert.Equal("2-2", save.LastPlayedLevel);
        Assert.True(cloud.LoadSuccessful && cloud.LoadFinished);

        // An empty payload is ignored, and the file keeps the last applied bytes.
        cloud.ApplyRawData(new byte[0]);
        Assert.Equal(remote, File.ReadAllBytes(path));

        // A non-ASCII name checks that the applied bytes are read back as UTF-8.
        cloud.ApplyRawData(Encoding.UTF8.GetBytes("{\"player\":\"Zoë\"}"));
        Assert.Equal("Zoë", save.SaveFile.Load("player", ""));
    }
}
