/*
 * Looks up display text by key in eight serialized tables, one per category of text. Every Find
 * method uses the same rule: the first entry whose Key matches gives its Chinese text when
 * CurrentLanguage is exactly "Chinese", and its English text for any other value. An empty key, a
 * key not in the table, or an empty translation all return the key itself. The language starts as
 * "Chinese", is replaced by any value saved earlier with Easy Save, and is saved again whenever
 * ChangeLanguage is called.
 */
using ES3Types;
using UnityEngine;

/// <summary>
/// 言語へ対応
/// </summary>
public class Localize : SingletonMonoBehaviour<Localize>

{
    /// <summary>
    /// Each table is searched by a separate method: word by FindKey, chat by FindChat, Name by
    /// FindName, Damage by FindDamage, Die by FindDie, shop by FindShop, Aisatu by FindAisatu and
    /// EventNotice by FindEvent.
    /// </summary>
    [SerializeField]
    Word[] word;
    [SerializeField]
    Word[] chat;
    [SerializeField]
    Word[] Name;
    [SerializeField]
    Word[] Damage;
    [SerializeField]
    Word[] Die;
    [SerializeField]
    Word[] shop;
    [SerializeField]
    Word[] Aisatu;
    [SerializeField]
    Word[] EventNotice;

    // 言語（デフォルトは中国語）
    public string CurrentLanguage = "Chinese";


    void Awake()

    {

        // Only the registered instance loads the language; a duplicate removes its own component
        // and stops here.
        if (this != SingletonMonoBehaviour<Localize>.Instance)
        {
            Destroy(this);
            return;
        }

        //言語よみこみ
        CurrentLanguage = "Chinese";
        // The saved value is loaded after the default is assigned, so a stored language wins and
        // the default applies only on the first run.
        LoadCurrentLanguage();
    }
    //多言語対応
    public string FindKey(string key)

    {
        // Returning an empty key unchanged avoids scanning the table for it.
        if (key.Length <= 0)
        {
            return key;
        }
        // Linear scan from index 0, so with duplicate keys only the first entry is ever used.
        for (int i = 0; i < word.GetLength(0); i++)

        {

            if (word[i].Key == key)

            {
                // Any language other than the exact string "Chinese" falls to English. For
                // example, "Japanese" or "chinese" both give English text.
                if (CurrentLanguage != SystemLanguage.Chinese.ToString())
                {
                    // An entry with an empty translation shows the raw key, so missing text is
                    // visible instead of blank.
                    if (string.IsNullOrEmpty(word[i].English))
                    {

                        return key;
                    }
                    else
                    {
                        return word[i].English;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(word[i].Chinese))
                    {

                        return key;
                    }
                    else
                    {
                        return word[i].Chinese;
                    }
                }

            }


        }
        // With no matching entry the key itself is returned, so callers always get a non-empty
        // string for a non-empty key.
        return key;
    }
    /// <summary>
    /// Same lookup as FindKey, applied to the chat table. The only difference is that a Chinese hit
    /// is also logged.
    /// </summary>
    public string FindChat(string key)
    {
        if (key.Length <= 0)
        {
            return key;
        }
        for (int i = 0; i < chat.GetLength(0); i++)
        {

            if (chat[i].Key == key)
            {
                if (CurrentLanguage != SystemLanguage.Chinese.ToString())
                {
                    if (string.IsNullOrEmpty(chat[i].English))
                    {

                        return key;
                    }
                    else
                    {
                        return chat[i].English;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(chat[i].Chinese))
                    {

                        return key;
                    }
                    else
                    {
                        Debug.Log(chat[i].Chinese);
                        return chat[i].Chinese;
                    }
                }

            }


        }
        return key;
    }
    /// <summary>
    /// Same lookup as FindKey over the shop table.
    /// </summary>
    public string FindShop(string key)
    {
        if (key.Length <= 0)
        {
            return key;
        }
        for (int i = 0; i < shop.GetLength(0); i++)
        {

            if (shop[i].Key == key)
            {
                if (CurrentLanguage != SystemLanguage.Chinese.ToString())
                {
                    if (string.IsNullOrEmpty(shop[i].English))
                    {

                        return key;
                    }
                    else
                    {
                        return shop[i].English;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(shop[i].Chinese))
                    {

                        return key;
                    }
                    else
                    {
                        return shop[i].Chinese;
                    }
                }

            }


        }
        return key;
    }
    /// <summary>
    /// Same lookup as FindKey over the Name table.
    /// </summary>
    public string FindName(string key)
    {
        if (key.Length <= 0)
        {
            return key;
        }
        for (int i = 0; i < Name.GetLength(0); i++)
        {

            if (Name[i].Key == key)
            {
                if (CurrentLanguage != SystemLanguage.Chinese.ToString())
                {
                    if (string.IsNullOrEmpty(Name[i].English))
                    {

                        return key;
                    }
                    else
                    {
                        return Name[i].English;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(Name[i].Chinese))
                    {

                        return key;
                    }
                    else
                    {
                        return Name[i].Chinese;
                    }
                }

            }


        }
        return key;
    }
    /// <summary>
    /// Same lookup as FindKey over the Aisatu table.
    /// </summary>
    public string FindAisatu(string key)
    {
        if (key.Length <= 0)
        {
            return key;
        }
        for (int i = 0; i < Aisatu.GetLength(0); i++)
        {

            if (Aisatu[i].Key == key)
            {
                if (CurrentLanguage != SystemLanguage.Chinese.ToString())
                {
                    if (string.IsNullOrEmpty(Aisatu[i].English))
                    {

                        return key;
                    }
                    else
                    {
                        return Aisatu[i].English;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(Aisatu[i].Chinese))
                    {

                        return key;
                    }
                    else
                    {
                        return Aisatu[i].Chinese;
                    }
                }

            }


        }
        return key;
    }
    /// <summary>
    /// Same lookup as FindKey over the Damage table.
    /// </summary>
    public string FindDamage(string key)
    {
        if (key.Length <= 0)
        {
            return key;
        }
        for (int i = 0; i < Damage.GetLength(0); i++)
        {

            if (Damage[i].Key == key)
            {
                if (CurrentLanguage != SystemLanguage.Chinese.ToString())
                {
                    if (string.IsNullOrEmpty(Damage[i].English))
                    {

                        return key;
                    }
                    else
                    {
                        return Damage[i].English;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(Damage[i].Chinese))
                    {

                        return key;
                    }
                    else
                    {
                        return Damage[i].Chinese;
                    }
                }

            }


        }
        return key;
    }

    /// <summary>
    /// Same lookup as FindKey over the Die table.
    /// </summary>
    public string FindDie(string key)
    {
        if (key.Length <= 0)
        {
            return key;
        }
        for (int i = 0; i < Die.GetLength(0); i++)
        {

            if (Die[i].Key == key)
            {
                if (CurrentLanguage != SystemLanguage.Chinese.ToString())
                {
                    if (string.IsNullOrEmpty(Die[i].English))
                    {

                        return key;
                    }
                    else
                    {
                        return Die[i].English;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(Die[i].Chinese))
                    {

                        return key;
                    }
                    else
                    {
                        return Die[i].Chinese;
                    }
                }

            }


        }
        return key;
    }
    /// <summary>
    /// Same lookup as FindKey over the EventNotice table.
    /// </summary>
    public string FindEvent(string key)
    {
        if (key.Length <= 0)
        {
            return key;
        }
        for (int i = 0; i < EventNotice.GetLength(0); i++)
        {

            if (EventNotice[i].Key == key)
            {
                if (CurrentLanguage != SystemLanguage.Chinese.ToString())
                {
                    if (string.IsNullOrEmpty(EventNotice[i].English))
                    {

                        return key;
                    }
                    else
                    {
                        return EventNotice[i].English;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(EventNotice[i].Chinese))
                    {

                        return key;
                    }
                    else
                    {
                        return EventNotice[i].Chinese;
                    }
                }

            }


        }
        return key;
    }

    /// <summary>
    /// Sets the language and saves it at once, so the choice survives a restart. Text is not
    /// refreshed here; only later Find calls see the new language.
    /// </summary>
    public void ChangeLanguage(string langstr)

    {

        CurrentLanguage = langstr;
        //変更した言語保存
        SaveCurrentLanguage();
    }


    /// <summary>
    /// Easy Save stores the value under the key "CurrentLanguage", which LoadCurrentLanguage reads
    /// back.
    /// </summary>
    public void SaveCurrentLanguage()

    {

        ES3.Save("CurrentLanguage", CurrentLanguage);
        Debug.Log("CurrentLanguage" + CurrentLanguage);
    }


    /// <summary>
    /// Leaves CurrentLanguage unchanged when nothing has been saved yet.
    /// </summary>
    public void LoadCurrentLanguage()

    {
        string key = "CurrentLanguage";
        if (ES3.KeyExists(key))
        {
            CurrentLanguage = ES3.Load<string>(key);
        }

        Debug.Log("CurrentLanguage" + CurrentLanguage);
    }


    /// <summary>
    /// One table row: a lookup key plus its English and Chinese text. Multiline lets the text span
    /// several lines in the Inspector.
    /// </summary>
    [System.Serializable]

    public class Word

    {
        public string Key = string.Empty;
        [Multiline]
        public string English = string.Empty;

        [Multiline]
        public string Chinese = string.Empty;

    }
}
