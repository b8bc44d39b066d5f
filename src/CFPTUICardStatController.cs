using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Script que controla todo lo relativo a cada una de las estadisticas/nivel/requerimientos de la tarjitas. Da igual si es vida, daño, compartitivos, nivel req, etc.
/// </summary>
public class CFPTUICardStatController : UIController {

    /// <summary>
    /// Icono que muestra junto al valor de la estadistica. Puede estar vacio.
    /// </summary>
    public Image StatImage;

    /// <summary>
    /// Texto que representa el valor antiguo
    /// </summary>
    public Text OldStatValue;

    /// <summary>
    /// Texto que representa el valor nuevo
    /// </summary>
    public Text NewStatValue;

    /// <summary>
    /// Texto que muestra el nombre de la estadistica. Este campo esta tambien de relleno para cuando toquen el componente muestre un globo informativo.
    /// </summary>
    public Text StatNameText;

    /// <summary>
    /// Name que muestra el TEXT
    /// </summary>
    protected string statName;

    /// <summary>
    /// Imagen que muestra, puede ser null
    /// </summary>
    protected Sprite statSprite;

    /// <summary>
    /// Valor antiguo
    /// </summary>
    protected float oldValue;

    /// <summary>
    /// Nuevo valor
    /// </summary>
    protected float newValue;

    protected bool showPlus;
    /// <summary>
    /// Refresh runs here so the texts show values already set through SetValues before
    /// initialization.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        if (OldStatValue != null)
        {
            // The "N" format uses group separators and two decimals in the current culture, so
            // 1234.5 shows as "1,234.50" under en-US.
            OldStatValue.text = oldValue.ToString("N");
        }
        if (NewStatValue != null)
        {
            // With showPlus, the new value gets a leading "+", so 3 shows as "+3.00". The sign is
            // added even to a negative value.
            string addValue = (showPlus) ? "+" + newValue.ToString("N") : string.Empty + newValue.ToString("N");
            NewStatValue.text = addValue;
        }
    }

    /// <summary>
    /// Only stores the values. Call Refresh afterwards to update the texts.
    /// </summary>
    public void SetValues(float oldValue, float newValue, bool showPlus)
    {
        this.oldValue = oldValue;
        this.newValue = newValue;
        this.showPlus = showPlus;
    }
}
