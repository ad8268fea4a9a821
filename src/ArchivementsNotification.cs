/*
 * Fills an achievement notification panel: the Image on this GameObject gets the sprite matched to
 * an achievement value, and two Text fields get the localized caption and description. Awake must
 * run before SetAppearance, because SetAppearance writes through the Image cached there. The
 * caption key is the same for every achievement, so only the sprite and the description key change
 * from one achievement to another.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArchivementsNotification : MonoBehaviour {

	public AudioClip showingClip;

    [SerializeField] private Sprite pajarosAzules;
    [SerializeField] private Sprite manzana;
    [SerializeField] private Sprite cristal;
    [SerializeField] private Sprite pajarosRojos;
    [SerializeField] private Sprite papelera;
    [SerializeField] private Sprite campoBasquet;
    [SerializeField] private Sprite carritoHelados;
    [SerializeField] private Sprite gordoCabron;
    [SerializeField] private Sprite encimaRed;
    [SerializeField] private Sprite ventana;
    [SerializeField] private Sprite sacoBolas;
    [SerializeField] private Sprite pelotaBasquet;
    [SerializeField] private Sprite aspersor;
    [SerializeField] private Sprite headshootPortero;
    [SerializeField] private Sprite headshootBarrera;
    [SerializeField] private Text panelCaptionText;
    [SerializeField] private Text panelDescriptionText;

    /// <summary>
    /// Taken from this GameObject in Awake, and null if the object carries no Image component.
    /// </summary>
    private Image panelImage;

    #region Unity Methods

    private void Awake ()
	{
        panelImage = GetComponent<Image>();
	}

	#endregion

    public void SetAppearance(ArchivementsTypes archivementsType) {
        panelImage.sprite = GetSpriteForArchivememt(archivementsType);
        // The key is built from the enum member's name, so parqueManzana gives
        // "Achievement.parqueManzana". Renaming a member therefore changes which localization key
        // must exist.
        var descriptionKey = "Achievement." + archivementsType.ToString();
        panelCaptionText.text = Localization.GetString("Achievement.Caption");
        panelDescriptionText.text = Localization.GetString(descriptionKey);
    }

    /// <summary>
    /// Each listed member maps to one serialized sprite. Any other value falls to the default
    /// branch and returns null, which leaves the panel image with no sprite.
    /// </summary>
    private Sprite GetSpriteForArchivememt(ArchivementsTypes archivementsType) {
        switch (archivementsType) {
        case ArchivementsTypes.parquePajaros:   return pajarosRojos;
        case ArchivementsTypes.parqueManzana:   return manzana;
        case ArchivementsTypes.parqueCristal:   return cristal;
        case ArchivementsTypes.colePajaros:   return pajarosAzules;
        case ArchivementsTypes.colePapelera:   return papelera;
        case ArchivementsTypes.coleBasquet:   return campoBasquet;
        case ArchivementsTypes.playaCarrito:   return carritoHelados;
        case ArchivementsTypes.playaEncimaRed:   return encimaRed;
        case ArchivementsTypes.playaGordo:   return gordoCabron;
        case ArchivementsTypes.institutoVentana:   return ventana;
        case ArchivementsTypes.institutoSacoBolas:   return sacoBolas;
        case ArchivementsTypes.institutoBasquet:   return pelotaBasquet;
        case ArchivementsTypes.artificialAspersor:   return aspersor;
        case ArchivementsTypes.artificialHeadShootBarrera:   return headshootBarrera;
        case ArchivementsTypes.artificialHeadShootPortero:   return headshootPortero;
        default:
            return null;
        }
    }
}
