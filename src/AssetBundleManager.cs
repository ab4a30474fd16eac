/*
 * Loads single assets from bundle files in the streaming assets folder. GetResources opens the
 * bundle afresh on every call and logs and returns null when that fails. Otherwise it returns
 * LoadAsset's result, which is null when no asset of type T has that name.
 */
using System.IO;
using UnityEngine;

public class AssetBundleManager : UnitySingleton<AssetBundleManager>
{
	private AssetBundle ab_ui_number_purple;
	private AssetBundle ab_ui_number_red;

	public string path_ab_ui_number_purple = "/AssetBundles/ui.number.purpleblack";
	public string path_ab_ui_number_red = "/AssetBundles/ui.number.red";

	public override void Awake()
	{
		base.Awake();
	}

	void Start()
	{
		ABLoadUINumber();
	}

	private void ABLoadUINumber()
	{
	}

	public T GetResources<T>(string abName, string name) where T : Object
	{
		AssetBundle ab = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, abName));
		if (ab == null)
		{
			Debug.Log("failed to load assetBundle!");
			return null;
		}
		T item = ab.LoadAsset<T>(name);
		ab.Unload(false);
		return item;
	}
}
