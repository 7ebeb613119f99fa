/*
 * Loads a compatible server version from a bundled XML text resource, falling back to a fixed
 * string when reading fails. It then fetches the live server version and sets
 * GameSystemBase.isOldVerServer when the live version is lower.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public partial class InitGameSystem : MonoBehaviour {
	public IEnumerator getServerVersion () {
		TextAsset ta_resVersions = Resources.Load<TextAsset> (Module.gwl<string> (4017106935u));
		XmlDocument apkConfig = new XmlDocument ();
		// With no resolver, LoadXml does not fetch external DTDs or entities.
		apkConfig.XmlResolver = null;
		try {
			apkConfig.LoadXml (ta_resVersions.text);

			XmlNode apkConfigNode = apkConfig.SelectSingleNode (Module.gwn<string> (3719525255u));
			GameSystemBase.clientcompatibleServerVersion = apkConfigNode.InnerText;
		}
		catch (Exception e) {
			GameSystemBase.clientcompatibleServerVersion = Module.gwn<string> (3528712532u);
		}

		// Cleared first, so a request that never calls back leaves null and the Version
		// constructor throws.
		GameSystemBase.serverVersion = null;
		yield return CommonUtilBase.StartCoroutine (CommonApi.GetServerVersionInfo (delegate (string version) {
			GameSystemBase.serverVersion = version;
		}));

		System.Version version1 = null;
		System.Version version2 = null;
		try {
			version1 = new System.Version (GameSystemBase.serverVersion);
			version2 = new System.Version (GameSystemBase.clientcompatibleServerVersion);
		}
		catch (Exception e) {
			//	バージョンがおかしい場合は最新でないとみなす
			version1 = new System.Version ();
			version2 = version1;
		}

		GameSystemBase.isOldVerServer = (version1 < version2);

		yield return null;
	}
}
