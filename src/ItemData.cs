/*
 * Wraps a string-keyed dictionary of item records and counts how many records exist for each item
 * type, keeping one record as topData. Each ItemMetaData holds display and pricing fields and can
 * write its ID and number into a query dictionary or read them back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using KiiCorp.Cloud.Storage;

public class ItemData
{
    public ItemMetaData topData;
    public Dictionary<string, ItemMetaData> data;
    public Dictionary<mParams.ItemType, int> typeNum;

	/// <summary>
	/// data must be non-null, since its Count is read. typeNum first gets a zero for every ItemType
	/// value, so a type with no records reads 0 instead of being missing. topData becomes the first
	/// value the enumeration yields and stays null for an empty dictionary.
	/// </summary>
	public ItemData( Dictionary<string , ItemMetaData> data )
	{
        typeNum = new Dictionary< mParams.ItemType , int>(16);
        foreach( mParams.ItemType type in Enum.GetValues(typeof(mParams.ItemType)) )     typeNum[type] = 0;

        this.data = data;
        if( this.data.Count > 0 )
        {
            foreach( KeyValuePair<string, ItemMetaData> pair in data )
            {
                if( topData == null )    topData = pair.Value;
                typeNum[pair.Value.type]++;
            }
        }
	}

	public class ItemMetaData
	{
		public string		    ID;
        public string           number;
		public string		    name;
		public mParams.ItemType     type;
		public string       	image;
		public string       	atlas;
		public Color		    color;
		public string           text;
		public int              price;
        public mParams.RANK            rank;
        public mParams.RANK         rarity;
        public string           tag;
		
		public ItemMetaData( string id , string number , string name , string atlas , string image , string color , mParams.ItemType type , int price , mParams.RANK rank , mParams.RANK rarity , string text , string tag )
		{
			this.name		= name;
			this.ID			= id;
			this.type		= type;
			this.price		= price;
            this.text       = text;
            this.tag        = tag;
			this.number     = number;
            this.rank       = rank;
            this.rarity     = rarity;
			// The colour string is turned into a Color once here, through mLayout.transrateColor.
			this.color      = mLayout.transrateColor(color);
			this.atlas      = atlas;
			this.image      = image;
		}

        /// <summary>
        /// Writes ItemID and ItemNum, which setQuery reads back, so number comes back through
        /// this pair.
        /// </summary>
        public Dictionary<string, object> getQuery( Dictionary< string , object > query )
        {
            // Dictionary.Add throws if the key is already present, so the passed query must not
            // already hold ItemID or ItemNum.
            query.Add( "ItemID" , ID );
            query.Add( "ItemNum" , number );
            return query;
        }

        public void setQuery( Dictionary<string, object> query )
        {
            // Each key is optional; an absent key keeps the current value, and a present value
            // must be a string or the cast throws.
            if( query.ContainsKey( "ItemID" ) )                 ID = (string)query["ItemID"];
            if( query.ContainsKey( "ItemNum" ) )                number = (string)query["ItemNum"];
        }
	}
}
