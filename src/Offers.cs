/*
 * Loads store offers at startup from a web endpoint. The response is split on '#' into records,
 * and each record on '$' into five fields: name, product ID, image link, and two percentages.
 * Valid records fill the parallel arrays, rebuild itemsWithOffer, then download their image into a
 * sprite before the next record is read. If the request fails, productID becomes an empty array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Offers : MonoBehaviour
{
    public string[] nameOffer;
    public string[] productID;
    public string[] urls;
    public string[] percentage;
    public Sprite[] offerImage;
    public StoreItem[] itemsWithOffer;
    static int NAME=0;
    static int PRODUCT_ID=1;
    static int IMAGE_LINK=2;
    static int PERCENTAGE_IOS=3;
    static int PERCENTAGE_ANDROID=4;
    static int LENGTH=5;
	IEnumerator Start () 
	{
		string url="https://offers.example/store_offers/petitionOffer.php";
		WWW www=new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			productID=new string[0];
		}
		else
		{
			
			// The text after the last '#' is dropped, e.g. "a#b#" splits into "a", "b", "" and
			// yields two records.
			string[] texts=www.text.Split("#"[0]);
			string[][] divText=new string[texts.Length-1][];
			nameOffer=new string[texts.Length-1];
			productID=new string[texts.Length-1];
			urls=new string[texts.Length-1];
			percentage=new string[texts.Length-1];
			offerImage=new Sprite[texts.Length-1];
			for (int i = 0; i < texts.Length-1; i++) 
			{
				if (!texts[i].Equals(string.Empty))
				{
					divText[i]=texts[i].Split("$"[0]);
					// A record that does not have exactly five fields is skipped, leaving null
					// entries at its index in every array.
					if (divText[i].Length==LENGTH)
					{
						nameOffer[i]=divText[i][NAME];
						productID[i]=divText[i][PRODUCT_ID];
						urls[i]=divText[i][IMAGE_LINK];
						// Only the Android percentage field (index 4) is stored.
						percentage[i]=divText[i][PERCENTAGE_ANDROID];
						// Rebuilt after each valid record over the whole productID array. Slots
						// not yet filled are null and match no case, keeping the enum's default
						// value, as does any unrecognised ID.
						SetItemsWithOffer();
						WWW loadImage=new WWW(urls[i]);
						// Images are fetched one at a time; the next record is not parsed until
						// this download finishes.
						yield return loadImage;
						if (!string.IsNullOrEmpty(loadImage.error))
						{
							Debug.Log(loadImage.error);
						}
						else
						{
							Texture2D t=loadImage.texture;
							// The sprite covers the whole texture, with a centred pivot and 100
							// pixels per unit.
							Sprite s=Sprite.Create(t,new Rect(0,0,t.width,t.height),new Vector2(0.5f,0.5f),100.0f);
							offerImage[i]=s;
						}
					}
					
				}
			}
			
		}
	}
	public void SetItemsWithOffer()
	{
		itemsWithOffer=new StoreItem[productID.Length];
		for (int i = 0; i < productID.Length; i++) 
		{
			switch (productID[i])
			{
				case "treasurer_item":
				itemsWithOffer[i]=StoreItem.Treasurer;
				break;
				case "visionary_item":
				itemsWithOffer[i]=StoreItem.Visionary;
				break;
				case "book_of_legends_item":
				itemsWithOffer[i]=StoreItem.BookOfPower;
				break;
				case "apprentice_package":
				itemsWithOffer[i]=StoreItem.Apprentice;
				break;
				case "squire_package":
				itemsWithOffer[i]=StoreItem.Squire;
				break;
				case "explorer_barrel_package":
				itemsWithOffer[i]=StoreItem.Explorer;
				break;
				case "knight_package":
				itemsWithOffer[i]=StoreItem.Knight;
				break;
				case "guardian_package":
				itemsWithOffer[i]=StoreItem.Guardian;
				break;
				case "legend_package":
				itemsWithOffer[i]=StoreItem.Legend;
				break;
				case "potions_small_set":
				itemsWithOffer[i]=StoreItem.PotionsSmall;
				break;
				case "potions_medium_set":
				itemsWithOffer[i]=StoreItem.PotionsMedium;
				break;
				case "potions_big_set":
				itemsWithOffer[i]=StoreItem.PotionsBig;
				break;
			}
		}
	}
}
