/*
 * Drives a character creation screen: Init wires each race toggle once, and switching one on
 * selects that race, switches the others off and swaps two background textures. OnSelected sets
 * the portrait from the clicked object's name, and names are drawn at random from three
 * newline-separated text assets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CreateCharacterController : MonoBehaviour
{
    public TextAsset maleName;
    public TextAsset femaleName;
    public TextAsset lastName;
    public UISprite currentCharacter;
    public UIInput characterName;
    private bool inited = false;
    public UIToggle[] races;
    private bool currentMale = true;
    public int selectedRace = 0;
    public UITexture upBG;
    public UITexture downBG;

    public void OnSelected(GameObject go)
    {
        // The name is one prefix character then a number: "c3" shows sprite "3" and gives index 3,
        // which counts as male because it is below 5.
        string name = go.name.Substring(1);
        currentCharacter.spriteName = name;

        int index = int.Parse(name);
        bool male = index < 5;
        // A new name is drawn only when the gender changes.
        if (male != currentMale)
        {
            characterName.value = RandomName(male);
            currentMale = male;
        }
    }

    public void Init()
    {
        if (! inited)
        {
            int counter = races.Length;
            for (int i = 0; i < counter; ++i)
            {
                UIToggle toggle = races[i];
                string istr = i.ToString();
                EventDelegate.Callback callback= delegate()
                {
                    int index =  int.Parse(istr);
                    // The chosen toggle's collider is disabled so it can't be clicked off; it is
                    // re-enabled once another race switches it off.
                    if(toggle.value == true)
                    {
                        toggle.collider.enabled = false;
                        SelectRace(index);

                        ShowSommon(index);
                    }
                    else
                    {
                        toggle.collider.enabled = true;
                    }
                };

                List<EventDelegate> es=new List<EventDelegate>();
                es.Add(new EventDelegate(callback));

                // Replaces any handlers already on the toggle.
                toggle.onChange = es;
              
            }
            inited = true;
        }
        races[0].value = true;
    }

    public void SelectRace(int race)
    {
        int counter = races.Length;
        for (int i = 0; i < counter; ++i)
        {
            if(i != race)
            {
                races[i].value = false;
            }
        }

        // Stored one-based: race 0 gives 1 and loads "Login/Race1-1" and "Login/Race1-2", which
        // must exist, since their sizes are read at once.
        selectedRace = race + 1;

        upBG.mainTexture = Resources.Load("Login/Race" + (race + 1) + "-1") as Texture;
        upBG.width = upBG.mainTexture.width;
        upBG.height = upBG.mainTexture.height;

        downBG.mainTexture = Resources.Load("Login/Race" + (race + 1) + "-2") as Texture;
        downBG.width = downBG.mainTexture.width;
        downBG.height = downBG.mainTexture.height;
    }

    private void ShowSommon(int i)
    {

    }

    public void RefreshName()
    {
        characterName.value = RandomName(currentMale);
    }

    public string RandomName(bool male)
    {
        string[] firstNames = null;
        string[] lastNames = null;
        if (male)
        {
            firstNames = maleName.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        else
        {
            firstNames = femaleName.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        lastNames = lastName.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

        // Random.value scaled by the count and floored picks an index: 10 names and 0.37 give 3.
        // Trim drops the '\r' left by CRLF line endings.
        string first = firstNames[Mathf.FloorToInt(UnityEngine.Random.value *  firstNames.Length)].Trim();
        string last = lastNames[Mathf.FloorToInt(UnityEngine.Random.value * lastNames.Length)].Trim();
        // The surname comes before the given name.
        string fullName = last + first;
        return fullName;
    }
}
