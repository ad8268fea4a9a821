/*
 * Holds one on/off flag per in-game achievement in a form Unity can serialize, with a public
 * get/set property for each flag. The properties have no logic of their own: each one reads and
 * writes exactly one private field and nothing else. The fields, not the properties, are what gets
 * serialized. That means saved data depends on the field names, while code elsewhere uses the
 * property names.
 */
using UnityEngine;
using System;

[Serializable]
public class ArchivementData
{
	/// <summary>
	/// All flags start false. Unity serializes these private fields because of SerializeField.
	/// Renaming a field loses any value already saved under the old name, even if the matching
	/// property keeps its name.
	/// </summary>
	[SerializeField]
	bool parquePajaros = false;
	[SerializeField]
	bool parqueManzana = false;
	[SerializeField]
	bool parqueCristal = false;
    [SerializeField]
    bool colePajaros = false;
    [SerializeField]
    bool colePapelera = false;
    [SerializeField]
    bool coleBasquet = false;
    [SerializeField]
    bool playaCarrito = false;
    [SerializeField]
    bool playaGordo = false;
    [SerializeField]
    bool playaEncimaRed = false;
    [SerializeField]
    bool institutoVentana = false;
    [SerializeField]
    bool institutoSacoBolas = false;
    [SerializeField]
    bool institutoBasquet = false;
    [SerializeField]
    bool artificialHeadShootBarrera = false;
    [SerializeField]
    bool artificialHeadShootPortero = false;
    [SerializeField]
    bool artificialAspersor = false;

    /// <summary>
    /// Property names do not always match their field names. For example, PajarosParque maps to
    /// parquePajaros and Manzana maps to parqueManzana. Check the getter body before assuming which
    /// flag a property touches.
    /// </summary>
    public bool PajarosParque {
		get {
			return parquePajaros;
		}
		set {
			parquePajaros = value;
		}
	}
	public bool Manzana {
		get {
			return parqueManzana;
		}
		set {
			parqueManzana = value;
		}
	}
	public bool Cristal {
		get {
			return parqueCristal;
		}
		set {
			parqueCristal = value;
		}
	}

    public bool PajarosCole
    {
        get
        {
            return colePajaros;
        }
        set
        {
            colePajaros = value;
        }
    }
    public bool Papelera
    {
        get {
            return colePapelera;
        }
        set {
            colePapelera = value;
        }
    }
    /// <summary>
    /// PistaBasquet maps to coleBasquet. It is separate from BolaBasquet, which maps to
    /// institutoBasquet, so the two basketball flags can be set independently.
    /// </summary>
    public bool PistaBasquet
    {
        get
        {
            return coleBasquet;
        }
        set
        {
            coleBasquet = value;
        }
    }

    public bool Carrito
    {
        get
        {
            return playaCarrito;
        }
        set {
            playaCarrito = value;
        }
    }
    public bool Gordo
    {
        get
        {
            return playaGordo;
        }
        set
        {
            playaGordo = value;
        }
    }
    public bool Red
    {
        get
        {
            return playaEncimaRed;
        }
        set
        {
            playaEncimaRed = value;
        }
    }
    public bool Ventana
    {
        get
        {
            return institutoVentana;
        }
        set
        {
            institutoVentana = value;
        }
    }
    public bool SacoBolas
    {
        get
        {
            return institutoSacoBolas;
        }
        set
        {
            institutoSacoBolas = value;
        }
    }
    public bool BolaBasquet
    {
        get {
            return institutoBasquet;
        }
        set
        {
            institutoBasquet = value;
        }
    }

    /// <summary>
    /// The properties are declared in a different order from the fields: Aspersor comes before the
    /// two HeadShoot properties here. Serialized order follows the field declarations above, not
    /// this order.
    /// </summary>
    public bool Aspersor
    {
        get
        {
            return artificialAspersor;
        }
        set
        {
            artificialAspersor = value;
        }
    }

    public bool HeadShootBarrera
    {
        get
        {
            return artificialHeadShootBarrera;
        }
        set
        {
            artificialHeadShootBarrera = value;
        }
    }
    public bool HeadShootPortero
    {
        get
        {
            return artificialHeadShootPortero;
        }
        set
        {
            artificialHeadShootPortero = value;
        }
    }

}
