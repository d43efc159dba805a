/*
 * Reads the knife stats and challenge word list from TextAssets in Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReadKnives {
  //==
  public List<ItemCharacter> LoadAllKnivesData() {
    List<ItemCharacter> lst = new List<ItemCharacter>();
    // If the asset is missing, t1 is null and reading .text throws.
    TextAsset t1 = Resources.Load<TextAsset>("data_knives");
    string strData = t1.text;
    // Records end with 'Ω', so the loop skips the last piece after the final separator.
    string[] genData = strData.Split('Ω');
    for (int i = 0; i < genData.Length - 1; i++) {
      ItemCharacter anItem = new ItemCharacter();      
      // Each record's lines are "label:value"; the first three are read in order as price, weigth
      // and rotationSpeed, and for example "price:100" gives 100.
      string[] attr = genData[i].Trim().Split(new string[] { "\n" }, StringSplitOptions.None);
      if(attr.Length > 0){
        anItem.price = int.Parse(attr[0].Split(new string[] { ":" }, StringSplitOptions.None)[1]);
      }
      if(attr.Length > 1) anItem.weigth = int.Parse(attr[1].Split(new string[] { ":" }, StringSplitOptions.None)[1]);
      if(attr.Length > 2) anItem.rotationSpeed = int.Parse(attr[2].Split(new string[] { ":" }, StringSplitOptions.None)[1]);
      
      lst.Add(anItem);
    }
    return lst;
  }

  //==loadAllChallengesWord()
  public string[] LoadAllChallengesWord() {
    TextAsset t1 = Resources.Load<TextAsset>("data_challenges_word");
    string strData = t1.text;    
    // Only the whole text is trimmed, so with CRLF line endings each word keeps its trailing \r.
    return strData.Trim().Split(new string[] { "\n" }, StringSplitOptions.None);
  }
}
