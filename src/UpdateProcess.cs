using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Launch step on the title: the login server checks the client version (an outdated client is
/// sent to the store); when updates are enabled it also names the current resource pack, which is
/// downloaded and unpacked into the update folder.
/// </summary>
public class UpdateProcess : LaunchStep
{
	private bool m_bResourceAsked = false;

	protected override void BeginStep()
	{
		m_bResourceAsked = false;
		RegistEvent(EventDefine.GAME_VERSION_CHECKED, OnVersionChecked);
		LoginMng.SELF.CheckVersion();
	}

	/// <summary>
	/// Also raised with false when the login server cannot be reached during the resource request.
	/// </summary>
	private void OnVersionChecked(EventData data)
	{
		bool bSuccess = data.args.Length > 0 && data.args[0] is bool && (bool)data.args[0];
		if (!bSuccess)
		{
			OnStepBroken();
			return;
		}
		if (!GameMng.GetInstance().m_enableUpdate)
		{
			OnStepFinished();
			return;
		}
		if (!m_bResourceAsked)
		{
			m_bResourceAsked = true;
			LoginMng.SELF.RequestResourceVersion();
		}
	}

	/// <summary>
	/// LC_RESOURCE_VER: fileName under url is the pack of version rVer.
	/// </summary>
	public void OnResourceVersion(bool bUpdate, string url, string fileName, int rVer)
	{
		if (!m_bResourceAsked)
			return;
		m_bResourceAsked = false;
		if (!bUpdate || rVer <= BundleManager.GetInstance().GetResourceVersion())
		{
			OnStepFinished();
			return;
		}
		StartCoroutine(Download(url + fileName, rVer));
	}

	private IEnumerator Download(string url, int rVer)
	{
		Util.CustomLog("UpdateProcess: downloading " + url);
		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Util.CustomLogError("UpdateProcess: " + www.error);
			www.Dispose();
			OnStepBroken();
			yield break;
		}

		string updatePath = PlatformUtils.GetUpdatePath();
		using (ZipInputStream zip = new ZipInputStream(new MemoryStream(www.bytes)))
		{
			ZipEntry entry;
			while ((entry = zip.GetNextEntry()) != null)
			{
				if (!entry.IsFile)
					continue;
				string path = updatePath + entry.Name;
				PlatformUtils.CreateDir(path);
				using (FileStream file = File.Create(path))
					zip.CopyTo(file);
			}
		}
		www.Dispose();

		BundleManager.GetInstance().SetResourceVersion(rVer);
		OnStepFinished();
	}
}
