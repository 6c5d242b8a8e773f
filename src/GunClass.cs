/*
 * Plain data object describing one gun. The constructor sets its id, name, power and price, and
 * each of those four values has a public property that callers can also overwrite later.
 */
using UnityEngine;

public class GunClass
{
    private int id;
    private Texture2D texture;
    private string name;
    private int power;
    private int price;


    public GunClass(int id, string name, int power, int price)
    {
        this.id = id;
        this.name = name;
        this.power = power;
        this.price = price;
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    public int Power
    {
        get { return power; }
        set { power = value; }
    }
    public int Price
    {
        get { return price; }
        set { price = value; }
    }

}
