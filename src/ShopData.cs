/*
 * Holds shop categories, tags and items decoded from trees of dictionaries and lists. The static
 * Deserialize builds the category and tag arrays. ShopItemData.Deserialize builds the item array
 * on its own, and set attaches it, because data stays null after construction. Categories and tags
 * share ShopCatData and are told apart by its type field.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class ShopData {
	/// <summary>
	/// A Cat entry fills id, atlas and image; a Tag entry fills only rank and name, leaving the
	/// rest at their defaults.
	/// </summary>
	public class ShopCatData {
		public enum Type{Cat, Tag};

		public string id;
		public int rank;
		public string name;
		public string atlas;
		public string image;
		public Type type;

		public ShopCatData(string id, string name, string atlas, string image){
			this.type  = Type.Cat;
			this.id    = id;
			this.name  = name;
			this.atlas = atlas;
			this.image = image;
		}
		public ShopCatData(int rank, string name){
			this.type = Type.Tag;
			this.rank = rank;
			this.name = name;
		}
	}

	public class ShopItemData {
		public string name;
		public string id;
		public string atlas;
		public string image;
		public string type;
		public string msg;
		public int price;
		public List<string> tags;
		public List<string> cats;

		public ShopItemData(string id, string name, string atlas, string image, int price, string type, string msg, List<string> tags, List<string> cats){
			this.id    = id;
			this.name  = name;
			this.atlas = atlas;
			this.image = image;
			this.price = price;
			this.type  = type;
			this.msg   = msg;
			this.tags  = tags;
			this.cats  = cats;
		}

		/// <summary>
		/// Reads the list stored under the list key and returns the items in source order; each
		/// entry's tag and cat lists are copied as strings, so a non-string element throws on the
		/// cast.
		/// </summary>
		public static ShopItemData[] Deserialize(IDictionary tmp){
			var src = (List<object>)tmp["list"];
			var i = 0;
			var items = new ShopItemData[src.Count];
			foreach(IDictionary dic in src){
				var tags = new List<string>(32);
				var cats = new List<string>(32);
				var srcTag = (List<object>)dic["tag"];
				var srcCat = (List<object>)dic["cat"];
				foreach(string t in srcTag){
					tags.Add(t);
				}
				foreach(string c in srcCat){
					cats.Add(c);
				}
				// The price is unboxed as long before narrowing, because a boxed long cannot be
				// unboxed straight to int.
				items[i] = new ShopItemData(
					(string)dic["id"],
					(string)dic["name"],
					(string)dic["atlas"],
					(string)dic["image"],
					(int)(long)dic["price"],
					(string)dic["type"],
					(string)dic["msg"],
					tags,
					cats
				);
				i++;
			}
			return items;
		}
	}

	public ShopCatData[] catetory;
	public ShopCatData[] tag;
	public ShopItemData[] data;

	public ShopData(ShopCatData[] catetory, ShopCatData[] tag){
		this.catetory = catetory;
		this.tag = tag;
		this.data = null;
	}
	public void set(ShopItemData[] data){
		this.data = data;
	}

	/// <summary>
	/// Returns the first category name whose id matches, or string.Empty when none does.
	/// </summary>
	public string getCatName(string id){
		foreach(var cat in this.catetory){
			if (cat.id == id) {
				return cat.name;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// フルセットのデータを渡して、カテゴリとタグに変換する
	/// </summary>
	public static ShopData Deserialize(IDictionary tmp){
		var i = 0;
		var src1 = (List<object>)tmp["cat"];
		var cat = new ShopCatData[src1.Count];
		foreach(IDictionary dic in src1){
			cat[i] = new ShopCatData(
				(string)dic["id"],
				(string)dic["name"],
				(string)dic["atlas"],
				(string)dic["image"]
			);
			i++;
		}

		var src2 = (List<object>)tmp["tag"];
		var tag = new ShopCatData[src2.Count];
		// i is reset so the tag entries fill from index 0.
		i = 0;
		foreach(IDictionary dic in src2){
			tag[i] = new ShopCatData(
				(int)(long)dic["rank"],
				(string)dic["name"]
			);
			i++;
		}
		return new ShopData(cat, tag);
	}
}
