/*
 * Reads country data from an XML text asset into per-country records. Load deserializes a whole
 * Countries document from the resource chosen by the language suffix and keeps only its list. Each
 * Country serves its text fields by tip key, loads its flag sprite from resources on demand, and
 * keeps a photo list that LoadPhotos fills from streaming assets.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("TodosPaises")]
public class Countries
{
    [XmlArray("Paises")]
    [XmlArrayItem("Pais")]
    public List<Country> countries;

    MonoBehaviour monoObject;

    public void Load(string lang)
    {
        monoObject = GameObject.Find("GameController").GetComponent<MonoBehaviour>();
        // The resource name is the fixed prefix plus lang, so lang "En" loads CountriesAllEn; a
        // missing resource leaves _xml null and the read below throws.
        TextAsset _xml = (TextAsset)Resources.Load("CountriesAll" + lang, typeof(TextAsset));
        XmlSerializer serializer = new XmlSerializer(typeof(Countries));

        StringReader reader = new StringReader(_xml.text);
        Countries world = serializer.Deserialize(reader) as Countries;
        countries = world.countries;
    }

    private IEnumerator LoadPhotos(Country c)
    {

        // Fotos holds photo names separated by '|', each mapped to Fotos/<name>.jpg under
        // streaming assets; an empty Fotos still yields one empty name.
        string[] myPhotos = c.Fotos.Split('|');
        foreach (string photo in myPhotos)
        {
            string path = Application.streamingAssetsPath + "/Fotos/" + photo + ".jpg";
            Debug.Log("Foto Path = " + path);

            WWW www = new WWW(path);
            // Yielding the request suspends the coroutine until the file is read, so photos are
            // added one at a time, in list order.
            yield return www;

            Sprite myPhoto = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
            c.AddPhoto(myPhoto);

            www.Dispose();
        }
    }
}

public class Country
{
    public string Nome = string.Empty;
    public string Capital = string.Empty;
    public string LinguaOficial = string.Empty;
    public string Moeda = string.Empty;
    public string AreaTotal = string.Empty;
    public string RendaPerCapita = string.Empty;
    public string Bandeira;
    public string Populacao = string.Empty;
    public string Religiao = string.Empty;
    public string Fotos = string.Empty;

    private Sprite myFlag;
    private List<Sprite> myPhotos = new List<Sprite>();

    public string ReturnTextTip(string tip)
    {
        string text = string.Empty;

        // Unknown tip keys match no case and return an empty string.
        switch (tip)
        {
            case "currency":
                text = Moeda;
                break;
            case "capital":
                text = Capital;
                break;
            case "language":
                text = LinguaOficial;
                break;
            case "area":
                text = AreaTotal;
                break;
            case "perCapita":
                text = RendaPerCapita;
                break;
            case "populacao":
                text = Populacao;
                break;
            case "religiao":
                text = Religiao;
                break;
        }
        return text;
    }

    public Sprite GetMyFlag()
    {
        // Unused assets are unloaded before each load, so flags fetched earlier and no longer
        // referenced can be freed.
        Resources.UnloadUnusedAssets();
        return Resources.Load<Sprite>("Bandeiras/" + Bandeira);
    }

    public void SetMyFlag(Sprite flag)
    {
        myFlag = flag;
    }

    public List<Sprite> GetMyPhotos()
    {
        return myPhotos;
    }

    public void AddPhoto(Sprite photo)
    {
        this.myPhotos.Add(photo);
    }

    /// <summary>
    /// Replaces the list rather than clearing it, so a list handed out earlier by GetMyPhotos keeps
    /// its old sprites.
    /// </summary>
    public void StartMyPhotos()
    {
        this.myPhotos = new List<Sprite>();
    }

}
