/*
 * Caches one Data.Root, filled from root.txt and package.txt on the first read of Data or on
 * Awake. Every package and the game option then reload their saved records. The cache always lives
 * in DataContainer<Data.Root>, whatever T is.
 */
using System.IO;
using UnityEngine;
using JsonFx.Json;

public class DataContainer<T> : MonoBehaviour
{
	static global::Data.Root __data;

	public static global::Data.Root Data
	{
		get { return DataContainer<global::Data.Root>.__data ?? Load(); }
	}

	public static global::Data.Root Load()
	{
		string folder = Application.dataPath + "/Data/text/";
		global::Data.Root root = JsonReader.Deserialize<global::Data.Root>(File.ReadAllText(folder + "root.txt"));
		root.packageArray = JsonReader.Deserialize<global::Data.Package[]>(File.ReadAllText(folder + "package.txt"));

		System.Array.ForEach(root.packageArray, package => package.LoadContext());
		root.gameOption.LoadContext();

		return DataContainer<global::Data.Root>.__data = root;
	}

	void Awake()
	{
		Load();
	}
}
