/*
 * Serializable record of one object's name, id and unlock flag, kept in a save's objetos list.
 */
using UnityEngine;

[System.Serializable]
public class Objetos
{
    public string nome;
    public int id;
    public bool desbloqueado;

    // Construtor
    public Objetos(string nome, int id, bool desbloqueado)
    {
        this.nome = nome;
        this.id = id;
        this.desbloqueado = desbloqueado;
    }
}
