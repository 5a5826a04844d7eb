/*
 * Editor build checks. Validate uses reflection to find every static method of this class that is
 * marked with ValidateMethod and returns bool. It runs each one and combines their results into a
 * single pass/fail value. The marked checks scan text data for keys whose values are digit
 * strings, trigger level validation, and regenerate the Android and iOS in-app purchase JSON files
 * from the default items plus the listed packages. UpdateIAPRewards is separate: it rewrites shop
 * rewards and rebuilds the inventory list on the context it is given.
 */
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// 출시전 Unity에서 뭐가 좀 이상하게 설정되면 빌드되지 않도록 Exception을 발생시켜서 Error를 체크하는 목적의 클래스
/// 이 클래스의 Validate메서드를 BatchJobs에서 호출해주어야 함
/// 
/// * Unity 5.6처럼 Unity가 Exception에러를 제대로 캐치하지 못할 때 사용하는 방법
/// </summary>
public class Validator {

	/// <summary>
	/// Marker attribute. Validate runs a method only if it carries this attribute, is static and
	/// returns bool.
	/// </summary>
	public class ValidateMethod : System.Attribute {}

	/// <summary>
	/// Validator 클래스의 클래스 메서드 중 ValidateMethod 어트리뷰트 + static + 리턴값이 bool인 메서드만 호출해서
	/// 이상이 없는지 체크한다.
	/// </summary>
	public static bool Validate() {
		
		//usage of System.Reflection.
		//look at here to make the code more clear : http://stackoverflow.com/a/13757278
		MethodInfo[] mm = typeof(Validator).GetMethods( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static );
		// Copied into a list so that the filter below can drop non-matching methods in place.
		List<MethodInfo> mil = new List<MethodInfo>(mm);
		mil.RemoveAll(
			delegate(MethodInfo item) {
				// Passing true also counts inherited attributes. A method with no such attribute,
				// or with a return type other than bool, is removed.
				object[] r = item.GetCustomAttributes(typeof(Validator.ValidateMethod), true);
				if (r == null || r.Length == 0) {
					return true;
				}

				if ( item.ReturnType != typeof(bool) ) {
					return true;
				}
				return false;
			}
		);

		bool ret = true;

		// Every remaining check runs even after one fails, so each check can log its own errors.
		// Methods are invoked with no arguments, so a marked method that takes parameters would
		// make Invoke throw.
		for (int i = 0, cnt = mil.Count; i < cnt; i++) {
			if ((bool)mil[i].Invoke(null, null) == false) { ret = false; }
		}

		return ret;
	}

	[ValidateMethod]
	public static bool ValidatePackageKey() {

		string folder = UnityEngine.Application.dataPath + "/Data/text";
		// A missing folder counts as passing.
		if (!Directory.Exists(folder))
			return true;

		var txtList = Directory.GetFiles(folder, "*.txt");
		bool result = true;

		foreach (var file in txtList) {

			var text = File.ReadAllText(file);

			// Flags a key whose value is a quoted digit string. For example, "key" : "42" matches,
			// while "key": 42 and "key": "a1" do not.
			var r1 = Regex.Matches(text, "\"key\"\\s*:\\s*\"[0-9]+\"");

			for (int i = 0, cnt = r1.Count; i < cnt; i++) {
				//간혹 unity editor가 명령 실패 시 한번만 띄워줌. 모든 오류를 내용을 띄워주기 위해서는 Unity의 명령어 실행코어를 수정해야 할듯
				if (r1[i].Success) {
					UnityEngine.Debug.LogError("유효성 검사 실패! \n텍스트 파일 : " + file + ",\t" + r1[i].Value);
					result = false;
					// Stops after the first hit in each file, so each file logs at most one error,
					// but every file is still scanned.
					break;
				}
			}
		}

		return result;
	}

	[ValidateMethod]
	public static bool ValidateLevels() {
		// This check always reports success, whatever ProcessValidation does.
		EditCtrl.ProcessValidation();
		return true;
	}

	public class IAPInfo {
		public string key;
		public string productid;
		public string referencename;
		public string type;
		public string price;
		public string description;
	}

	/// <summary>
	/// Builds a store entry from a package. For example, the name "Forest" gives key
	/// "forestpackage" and reference name "Forest Package". Page 1 is priced 4.99 and page 2 is
	/// priced 9.99. Page 0 throws, and any other page leaves price null. An empty package name
	/// throws at packageName[0].
	/// </summary>
	private static IAPInfo MakeIAPPackage(bool isAndroid, Data.Package package) {
		var packageName = package.packageName.ToLower();
		var packageNameCap = char.ToUpper(packageName[0]).ToString() + packageName.Substring(1);
		
		IAPInfo info = new IAPInfo();
		info.key = packageName + "package";
		switch (package.page) {
		case 0: throw new System.Exception("invalid page");
		case 1: info.price = "4.99"; break;
		case 2: info.price = "9.99"; break;
		}
		info.description = string.Format("Buy a \"{0} Package\" and enjoy various levels!", packageNameCap);
		info.productid = isAndroid?
			("com.privelio.go.stringart.iap." + packageName):
			("com.privelio.go.stringart.iap." + packageName);
		info.referencename = packageNameCap + " Package";
		info.type = "Non-Consumable";
		return info;
	}

	/// <summary>
	/// Builds new objects on each call, so the Android and iOS lists never share instances.
	/// </summary>
	private static List<IAPInfo> MakeDefaultItems(bool isAndroid) {
		List<IAPInfo> returnVal = new List<IAPInfo>() {
			new IAPInfo {
				description = "Buy a Starter Package.",
				key = "starterPackage",
				price = "1.99",
				productid = "com.privelio.go.stringart.iap.starter",
				referencename = "Starter Package",
				type = "Consumable"
			},
			new IAPInfo {
				description = "You can remove the Ad.",
				key = "adfree",
				price = "1.99",
				productid = "com.privelio.go.stringart.iap.adfree",
				referencename = "Remove ADs",
				type = "Non-Consumable"
			},

			new IAPInfo {
				description = "Buy 10 Hints.",
				key = "hint10",
				price = "0.99",
				productid = "com.privelio.go.stringart.iap.hint10",
				referencename = "10 Hints",
				type = "Consumable"
			},
			new IAPInfo {
				description = "Buy 55 Hints.",
				key = "hint55",
				price = "4.99",
				productid = "com.privelio.go.stringart.iap.hint55",
				referencename = "55 Hints",
				type = "Consumable"
			},
			new IAPInfo {
				description = "Buy 110 Hints.",
				key = "hint110",
				price = "9.99",
				productid = "com.privelio.go.stringart.iap.hint110",
				referencename = "110 Hints",
				type = "Consumable"
			},
		};

		if (!isAndroid) {
			for (int i = 0; i < returnVal.Count; i++) returnVal[i].productid = returnVal[i].productid.Replace("com.privelio.go", "com.privelio.go");
		}

		return returnVal;
	}

	[ValidateMethod]
	public static bool ValidateIAPKeys() {
		
		// Replace swaps every "Assets" in the data path. For example, /proj/Assets becomes
		// /proj/keys/iap.android.json, which places the output beside the Assets folder.
		var path = UnityEngine.Application.dataPath.Replace("Assets", "keys/" + "iap.android.json");
		var rp = MakeDefaultItems(true);

		for (int i = 0; i < DataContainer<Data.Root>.Data.packageArray.Length; i++) {
			var p = DataContainer<Data.Root>.Data.packageArray[i];

			if (!p.listedOnPackageScene) continue;
			// Skipping pages at or below zero keeps MakeIAPPackage from reaching its page 0 throw.
			if (p.page <= 0) continue;
			
			rp.Add(MakeIAPPackage(true, p));
		}

		var jsonStr = JsonFx.Json.JsonWriter.Serialize(rp);
		// Overwrites any existing file. The check returns true regardless, so it regenerates the
		// files rather than gating the build.
		File.WriteAllText(path, jsonStr);

		path = UnityEngine.Application.dataPath.Replace("Assets", "keys/" + "iap.ios.json");
		rp = MakeDefaultItems(false);

		for (int i = 0; i < DataContainer<Data.Root>.Data.packageArray.Length; i++) {
			var p = DataContainer<Data.Root>.Data.packageArray[i];

			if (!p.listedOnPackageScene) continue;
			if (p.page <= 0) continue;
			
			rp.Add(MakeIAPPackage(false, p));
		}

		jsonStr = JsonFx.Json.JsonWriter.Serialize(rp);
		File.WriteAllText(path, jsonStr);

		return true;
	}

	/// <summary>
	/// Only rewards[0] is edited for the hint items, so each of them must already have at least one
	/// reward. The starter package gets a whole new array.
	/// </summary>
	public static void UpdateIAPRewards(UncleBillContext context) {
		for (int i= 0; i < context.shopItems.Length; i++) {
			var shopItem = context.shopItems[i];
			var sid = shopItem.id;

			switch (sid) {
				case "hint10":
					context.shopItems[i].rewards[0].itemId = "hint";
					context.shopItems[i].rewards[0].count = 10;
					break;
				case "hint55":
					context.shopItems[i].rewards[0].itemId = "hint";
					context.shopItems[i].rewards[0].count = 55;
					break;
				case "hint110":
					context.shopItems[i].rewards[0].itemId = "hint";
					context.shopItems[i].rewards[0].count = 110;
					break;

				case "starterPackage":
					context.shopItems[i].rewards = new PriveLio.ShopItem.Package[] {
						new PriveLio.ShopItem.Package{ itemId = "starterPackage", count = 1 },
						new PriveLio.ShopItem.Package{ itemId = "adfree", count = 1 },
						new PriveLio.ShopItem.Package{ itemId = "hint", count = 15 },
					}; break;
			}
		}

		// One inventory entry is made for each distinct first-reward id. hint10, hint55 and
		// hint110 all map to "hint", which gives a single item with count 0. Mismatched consumable
		// flags on a shared id trigger the assert instead of adding a second entry. Rewards after
		// the first, such as the starter package's adfree and hint, add nothing here.
		List<PriveLio.InventoryItem> itemList = new List<PriveLio.InventoryItem>();
		for (int i = 0; i < context.shopItems.Length; i++) {
			var item = context.shopItems[i];
			var inventoryItem = itemList.Find(
				delegate (PriveLio.InventoryItem inventory) {
					return inventory.id.Equals(item.rewards[0].itemId);
				}
			);

			if (inventoryItem != null) {
				PriveLio.Diagnostics.Debugger.Assert(inventoryItem.consumable == item.consumable, "설정이 잘못된 아이템이 있음 : " + inventoryItem.id + "," + item.consumable);
			} else {
				var iitem = new PriveLio.InventoryItem();
				iitem.id = item.rewards[0].itemId;
				iitem.name = item.rewards[0].itemId;
				iitem.count = 0;
				iitem.consumable = item.consumable;
				itemList.Add(iitem);
			}
		}

		// Replaces the context's inventory list entirely.
		context.inventoryItems = itemList.ToArray();
	}
}
