/*
 * Shows one character model at a time inside a panel and lets the user page through seven
 * characters with left and right arrows. currentIndex picks the character through
 * DetermineCurrentCharacterToView, and SetCurrentCharacter hides whatever is showing before it
 * shows the chosen one. Each character is instantiated the first time it is viewed, from the
 * English or the French prefab according to the stored language preference. After that the
 * instance is hidden and shown again rather than recreated. While the component is enabled, a
 * language change destroys every instance so that the current character is rebuilt from the prefab
 * set for the new language.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARExplorePanel : MonoBehaviour
{
    /// <summary>
    /// Parent for every instantiated character; each new instance also copies this object's world
    /// rotation.
    /// </summary>
    public GameObject ExplorePanel;
    /// <summary>
    /// English prefabs; the matching fields ending in PrefabFR hold the French prefabs that
    /// SetCurrentCharacter uses when the language preference is French.
    /// </summary>
    public GameObject maeveObj;
    public GameObject doloresObj;
    public GameObject teddyObj;
    public GameObject bernardObj;
    public GameObject manInblackObj;
    public GameObject hectorObj;
    public GameObject drFordObj;

    /// <summary>
    /// Live instances made from the prefabs, at most one per character; each is null until that
    /// character is first viewed and again after it is destroyed.
    /// </summary>
    private GameObject maeve;
    private GameObject dolores;
    private GameObject teddy;
    private GameObject bernard;
    private GameObject manInBlack;
    private GameObject hector;
    private GameObject drFord;

    public GameObject maevePrefabFR;
    public GameObject doloresPrefabFR;
    public GameObject teddyPrefabFR;
    public GameObject bernardPrefabFR;
    public GameObject manInBlackPrefabFR;
    public GameObject hectorPrefabFR;
    public GameObject drFordPrefabFR;

    public GameObject leftArrow;
    public GameObject rightArrow;
    public Text exploreHeaderTxt;
    public Text exploreTextTxt;

    private GameObject activeCharacterObj;
    /// <summary>
    /// Stays within 0 to numCharacters - 1 through the clamps in ToggleRight and ToggleLeft, and is
    /// reset to 0 by Start and BeginViewing.
    /// </summary>
    public int currentIndex;

    /// <summary>
    /// Bounds the right arrow; DetermineCurrentCharacterToView maps only indices 0 to 6, so 7
    /// covers every CharacterName value.
    /// </summary>
    public int numCharacters = 7;

    public enum CharacterName
    {
        Maeve,
        Dolores,
        Teddy,
        Bernard,
        ManInBlack,
        Hector,
        DrFord
    }

    private void OnEnable()
    {
        // The handler is attached only while the panel is enabled and detached in OnDisable, so a
        // disabled panel does not rebuild characters on a language change.
        PlayerPrefsManager.OnLanguageSelected += HandleLanguageSelected;
        
    }

    private void OnDisable()
    {
        PlayerPrefsManager.OnLanguageSelected -= HandleLanguageSelected;
    }

    private void HandleLanguageSelected(string lang)
    {
        // Destroying first means SetCurrentCharacter finds every field null and instantiates from
        // the new language's prefab; currentIndex is untouched, so the same character comes back.
        ClearCurrentCharacter();
        SetCurrentCharacter(DetermineCurrentCharacterToView());   // reset to what it was

    }

    private void ClearCurrentCharacter()
    {
        if(maeve != null)
        {
            // Unity only destroys the object at the end of the frame, so the field is nulled at
            // once; otherwise SetCurrentCharacter, called right after, would still see the old
            // instance and reactivate it.
            Destroy(maeve);
            maeve = null;
        }

        if(dolores != null)
        {
            Destroy(dolores);
            dolores = null;
        }

        if(teddy != null)
        {
            Destroy(teddy);
            teddy = null;
        }

        if(bernard != null)
        {
            Destroy(bernard);
            bernard = null;
        }

        if(hector != null)
        {
            Destroy(hector);
            hector = null;
        }

        if(manInBlack != null)
        {
            Destroy(manInBlack);
            manInBlack = null;
        }

        if(drFord != null)
        {
            Destroy(drFord);
            drFord = null;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Overrides any index set in the inspector, so viewing always starts at the first
        // character.
        currentIndex = 0;
    }

    public void BeginViewing()
    {
        // The first character cannot be paged left from, so only the right arrow is shown.
        leftArrow.SetActive(false);
        rightArrow.SetActive(true);
        currentIndex = 0;
        SetCurrentCharacter(DetermineCurrentCharacterToView());
    }

    public void ToggleRight()
    {
        currentIndex++;
        // With numCharacters = 7, stepping from index 5 gives 6, and 6 >= 6 clamps it to 6 and
        // hides the right arrow because there is no next character.
        if (currentIndex >= (numCharacters - 1))
        {
            currentIndex = numCharacters - 1;
            rightArrow.SetActive(false);
        }

        // Any step right leaves a character to the left, so the left arrow is always shown again.
        leftArrow.SetActive(true);

        SetCurrentCharacter(DetermineCurrentCharacterToView());
    }

    public void ToggleLeft()
    {
        currentIndex--;
        // Stepping from index 1 gives 0, which clamps it and hides the left arrow; the right arrow
        // is re-shown because a right step is always possible from here.
        if(currentIndex <= 0)
        {
            currentIndex = 0;
            leftArrow.SetActive(false);
        }

        rightArrow.SetActive(true);
        SetCurrentCharacter(DetermineCurrentCharacterToView());
    }

    private CharacterName DetermineCurrentCharacterToView()
    {
        // Any index outside 0 to 6 falls through every branch and shows Maeve.
        CharacterName res = CharacterName.Maeve;
        if (currentIndex == 0)
        {
            // its maeve
            res = CharacterName.Maeve;
            
        }else if (currentIndex == 1)
        {
            // its dolores
            res = CharacterName.Dolores;
        }else if (currentIndex == 2)
        {
            // it is Teddy
            res = CharacterName.Teddy;
        }else if (currentIndex == 3)
        {
            // it is Bernard
            res = CharacterName.Bernard;
        }else if (currentIndex == 4)
        {
            // its the ManInBlakc
            res = CharacterName.ManInBlack;
        }else if (currentIndex == 5)
        {
            // its Hector
            res = CharacterName.Hector;
        }
        else if (currentIndex == 6)
        {
            // its Dr Ford
            res = CharacterName.DrFord;
        } 

        return res;
    }

    public void SetCurrentCharacter(CharacterName characterName)
    {    
        // Only an exact match with StringConstants.FRENCH selects the French prefabs; every other
        // preference value uses the English ones.
        bool isFrench = false;
        if (PlayerPrefsManager.instance.GetCurrentLanguagePref().Equals(StringConstants.FRENCH))
        {
            isFrench = true;
        }

        // Hides every live instance so that at most one character is visible when the selected one
        // is shown below.
        if (maeve != null)
        {
            if (maeve.activeInHierarchy)
            {
                maeve.SetActive(false);
            }

        }

        if (dolores != null)
        {
            if (dolores.activeInHierarchy)
            {
                dolores.SetActive(false);
            }
        }

        if (teddy != null)
        {
            if (teddy.activeInHierarchy)
            {
                teddy.SetActive(false);
            }
        }

        if (bernard != null)
        {
            if (bernard.activeInHierarchy)
            {
                bernard.SetActive(false);
            }
        }

        if (manInBlack != null)
        {
            if (manInBlack.activeInHierarchy)
            {
                manInBlack.SetActive(false);
            }
        }

        if (hector != null)
        {
            if (hector.activeInHierarchy)
            {
                hector.SetActive(false);
            }
        }

        if (drFord != null)
        {
            if (drFord.activeInHierarchy)
            {
                drFord.SetActive(false);
            }
        }

        if (characterName == CharacterName.Maeve)
        {
            // Builds the instance only on first view, taking the prefab for the language in effect
            // at that moment.
            if (maeve == null)
            {
                if (isFrench)
                {
                    maeve = Instantiate(maevePrefabFR);
                }
                else
                {
                    maeve = Instantiate(maeveObj);
                }
                

                // Assigning parent keeps the world transform, so local position and scale are
                // reset afterwards to centre the model in the panel at prefab size, and its
                // rotation is aligned with the panel.
                maeve.transform.parent = ExplorePanel.transform;
                maeve.transform.localPosition = Vector3.zero;
                maeve.transform.rotation = ExplorePanel.transform.rotation;
                maeve.transform.localScale = Vector3.one;
            } else
            {
                // A reused instance keeps the language it was built with, which is why a language
                // change must destroy instances rather than just hide them.
                maeve.SetActive(true);
            }

            // Records which instance is currently shown.
            activeCharacterObj = maeve;
            
        }else if (characterName == CharacterName.Dolores)
        {
            // Same create-or-reactivate steps as for Maeve, with this character's own English and
            // French prefabs; the remaining branches follow the same pattern.
            if (dolores == null)
            {
                if (isFrench)
                {
                    dolores = Instantiate(doloresPrefabFR);
                }
                else
                {
                    dolores = Instantiate(doloresObj);
                }

                dolores.transform.parent = ExplorePanel.transform;
                dolores.transform.localPosition = Vector3.zero;
                dolores.transform.rotation = ExplorePanel.transform.rotation;
                dolores.transform.localScale = Vector3.one;
            }
            else
            {
                dolores.SetActive(true);
            }

            activeCharacterObj = dolores;
            
        }else if (characterName == CharacterName.Teddy)
        {
            if (teddy == null)
            {
                
                if (isFrench)
                {
                    teddy = Instantiate(teddyPrefabFR);
                }
                else
                {
                    teddy = Instantiate(teddyObj);
                }

                teddy.transform.parent = ExplorePanel.transform;
                teddy.transform.localPosition = Vector3.zero;
                teddy.transform.rotation = ExplorePanel.transform.rotation;
                teddy.transform.localScale = Vector3.one;
            }
            else
            {
                teddy.SetActive(true);
            }

            activeCharacterObj = teddy;
            
        }else if (characterName == CharacterName.Bernard)
        {
            if (bernard == null)
            {
                if (isFrench)
                {
                    bernard = Instantiate(bernardPrefabFR);
                }
                else
                {
                    bernard = Instantiate(bernardObj);
                }

                bernard.transform.parent = ExplorePanel.transform;
                bernard.transform.localPosition = Vector3.zero;
                bernard.transform.rotation = ExplorePanel.transform.rotation;
                bernard.transform.localScale = Vector3.one;
            }
            else
            {
                bernard.SetActive(true);
            }

            activeCharacterObj = bernard;
            
        }else if (characterName == CharacterName.ManInBlack)
        {
            if (manInBlack == null)
            {
                if (isFrench)
                {
                    manInBlack = Instantiate(manInBlackPrefabFR);
                }
                else
                {
                    manInBlack = Instantiate(manInblackObj);
                }

                manInBlack.transform.parent = ExplorePanel.transform;
                manInBlack.transform.localPosition = Vector3.zero;
                manInBlack.transform.rotation = ExplorePanel.transform.rotation;
                manInBlack.transform.localScale = Vector3.one;
            }
            else
            {
                manInBlack.SetActive(true);
            }

            activeCharacterObj = manInBlack;
            
        }else if (characterName == CharacterName.Hector)
        {
            if (hector == null)
            {
                if (isFrench)
                {
                    hector = Instantiate(hectorPrefabFR);
                }
                else
                {
                    hector = Instantiate(hectorObj);
                }

                hector.transform.parent = ExplorePanel.transform;
                hector.transform.localPosition = Vector3.zero;
                hector.transform.rotation = ExplorePanel.transform.rotation;
                hector.transform.localScale = Vector3.one;
            }
            else
            {
                hector.SetActive(true);
            }

            activeCharacterObj = hector;
            
        }else if (characterName == CharacterName.DrFord)
        {
            if (drFord == null)
            {
                if (isFrench)
                {
                    drFord = Instantiate(drFordPrefabFR);
                }
                else
                {
                    drFord = Instantiate(drFordObj);
                }

                drFord.transform.parent = ExplorePanel.transform;
                drFord.transform.localPosition = Vector3.zero;
                drFord.transform.rotation = ExplorePanel.transform.rotation;
                drFord.transform.localScale = Vector3.one;
            }
            else
            {
                drFord.SetActive(true);
            }

            activeCharacterObj = drFord;
        }
    }

    /// <summary>
    /// Destroys every instance in the same way as the language handler, so the next
    /// SetCurrentCharacter builds a fresh one using the current language preference.
    /// </summary>
    public void ClearPanel()
    {
        if(maeve != null)
        {
            Destroy(maeve);
            maeve = null;
        }

        if(dolores != null)
        {
            Destroy(dolores);
            dolores = null;
        }

        if(teddy != null)
        {
            Destroy(teddy);
            teddy = null;
        }

        if(bernard != null)
        {
            Destroy(bernard);
            bernard = null;
        }

        if(manInBlack != null)
        {
            Destroy(manInBlack);
            manInBlack = null;
        }

        if(hector != null)
        {
            Destroy(hector);
            hector = null;
        }

        if(drFord != null)
        {
            Destroy(drFord);
            drFord = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
