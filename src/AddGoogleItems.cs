/*
 * On builds where AndroidUtils.isAmazonBuild is false, Awake creates a child GameObject carrying
 * GoogleSocialGamingLookUpData and fills that component's achievements table with ten entries.
 * Each entry pairs an alias with a Google id and starts with currentValue zero. Amazon builds add
 * nothing here, and Start and Update do nothing.
 */
using UnityEngine;

public class AddGoogleItems : MonoBehaviour {

	void Awake(){
		if (!AndroidUtils.isAmazonBuild ) {
			// instantiate GoogleSocialGamingLookUpData
			GameObject go = new GameObject("GooglePlay");
			// Parenting the new object under this one ties its place in the hierarchy and its
			// destruction to this object.
			go.transform.parent = this.transform;
			go.AddComponent<GoogleSocialGamingLookUpData>();
			
			// The code from here reads GoogleSocialGamingLookUpData.instance right after
			// AddComponent, so it depends on that instance being available at that point. The
			// table size of ten matches the ten slots the Achievements loops walk through.
			GoogleSocialGamingLookUpData.instance.achievements = new GoogleSocialGamingLookUpData.LookupMap[10];
			
			for (int i = 0; i < 10; i ++){
				// Each slot is constructed before its fields are written, so every entry exists
				// and starts at zero before any alias or id is set.
				GoogleSocialGamingLookUpData.instance.achievements[i] = new GoogleSocialGamingLookUpData.LookupMap();	
				GoogleSocialGamingLookUpData.instance.achievements[i].currentValue = 0;
			}
			
			// The slots below are filled in index order 0 to 9, with one alias and one Google id
			// per slot.
			GoogleSocialGamingLookUpData.instance.achievements[0].supersonic_alias = "wbjs_ach_upandrunning";
			GoogleSocialGamingLookUpData.instance.achievements[0].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_0";

			GoogleSocialGamingLookUpData.instance.achievements[1].supersonic_alias = "wbjs_ach_sweetsixteen";
			GoogleSocialGamingLookUpData.instance.achievements[1].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_1";
			
			GoogleSocialGamingLookUpData.instance.achievements[2].supersonic_alias = "wbjs_ach_cookiecreator";
			GoogleSocialGamingLookUpData.instance.achievements[2].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_2";
			
			GoogleSocialGamingLookUpData.instance.achievements[3].supersonic_alias = "wbjs_ach_spinem";
			GoogleSocialGamingLookUpData.instance.achievements[3].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_3";

			GoogleSocialGamingLookUpData.instance.achievements[4].supersonic_alias = "wbjs_ach_sixtyfour";
			GoogleSocialGamingLookUpData.instance.achievements[4].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_4";
			
			GoogleSocialGamingLookUpData.instance.achievements[5].supersonic_alias = "wbjs_ach_sectionmaster";
			GoogleSocialGamingLookUpData.instance.achievements[5].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_5";

			GoogleSocialGamingLookUpData.instance.achievements[6].supersonic_alias = "wbjs_ach_puzzlepirate";
			GoogleSocialGamingLookUpData.instance.achievements[6].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_6";

			GoogleSocialGamingLookUpData.instance.achievements[7].supersonic_alias = "wbjs_ach_tonneup";
			GoogleSocialGamingLookUpData.instance.achievements[7].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_7";
			
			GoogleSocialGamingLookUpData.instance.achievements[8].supersonic_alias = "wbjs_ach_redhot";
			GoogleSocialGamingLookUpData.instance.achievements[8].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_8";
			
			GoogleSocialGamingLookUpData.instance.achievements[9].supersonic_alias = "wbjs_ach_sectionexpert";
			GoogleSocialGamingLookUpData.instance.achievements[9].google_id = "YOUR_GOOGLE_ACHIEVEMENT_ID_9";
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
