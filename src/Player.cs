/*
 * Holds one quiz entry that DataManager fills from JSON: the surname that serves as the answer,
 * the career as an ordered team list, and the hint texts. Position and status are each kept in two
 * language variants, one per field, and the caller picks between them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{

    /// <summary>
    /// Teams keep the order in which setTeam was called, which is the crest order on screen;
    /// getTeams(i) indexes into this list.
    /// </summary>
    private List<string> teams= new List<string>();
    private string name;
    private string tipName;
    private string tipNationality;
    private string status;
    private string estado;
    private string pos;
    private string posicion;
    /// <summary>
    /// Only setUsed changes this flag, and getUsed reads it.
    /// </summary>
    private bool used = false;


    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public string getName()
    {
        return this.name;
    }

    public string getTeams(int i)
    {
        return teams[i];
    }

    public void setName(string name)
    {
        this.name = name;
    }

    public void setTeam(string s)
    {
        this.teams.Add(s);
    }

    public int getTeamLength()
    {
        return teams.Count;
    }

    public void setUsed()
    {
        this.used = true;
    }

    public bool getUsed()
    {
        return used;
    }

    public void setNationalityTip(string nationality)
    {
        this.tipNationality = nationality;
    }

    public void setNameTip(string name)
    {
        this.tipName = name;
    }

    public string getTipName()
    {
        return tipName;
    }

    public string getTipNationality()
    {
        return tipNationality;
    }

    public void setTipStatus(string status)
    {
        this.status = status;
    }

    public string getTipStatus()
    {
        return status;
    }

    public void setTipPosition(string pos)
    {
        this.pos = pos;
    }

    public string getTipPos()
    {
        return this.pos;
    }

    public void setTipPosicion(string pos)
    {
        this.posicion= pos;
    }

    public string getTipPosicion()
    {
        return this.posicion;
    }

    public string getTipEstado()
    {
        return this.estado;
    }

    public void setTipEstado(string estado)
    {
        this.estado = estado;
    }



}
