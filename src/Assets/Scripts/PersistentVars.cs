using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the current slot, phase and the slot's lists for use across scene loads.
/// </summary>
public class PersistentVars : MonoBehaviour
{
    /// <summary>
    /// Defaults to phase 1 until IniciarJogo sets it.
    /// </summary>
    private int fase = 1;
    private int SlotAtual = 1; // Variavel que armazena o slot de save atual selecionado
    // Im an instace to store my shit
    public static PersistentVars instance;
    private List<Mensagem> emails; // Pega os emails
    private List<Objetos> objetos; // Pega os estados de desbloqueio dos obejtos
    private List<Fases> fases; // Pega os estados de desbloqueio de cada fase
    /// <summary>
    /// The first instance survives scene loads. Any later copy destroys itself, so all state stays
    /// in the first one.
    /// </summary>
    void Awake()
    {
        // Add my self as the instance in the start of game
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void SetFase(int fase)
    {
        this.fase = fase;
    }

    public int GetFase()
    {
        return fase;
    }
    
    // Armazenar o slot do qual o jogo está atualmente sendo salvo
    public void SetSlotAtual(int slot)
    {
        SlotAtual = slot;
    }

    public int GetSlotAtual()
    {
        return SlotAtual;
    }

    // Armazenar os emails
    public void SetEmails(List<Mensagem> emails)
    {
        this.emails = emails;
    }

    /// <summary>
    /// Returns the stored list itself, not a copy. It is null until SetEmails is called.
    /// </summary>
    public List<Mensagem> GetEmails()
    {
        return emails;
    }

    // Armazenar os objetos
    public void SetObjetos(List<Objetos> objetos)
    {
        this.objetos = objetos;
    }

    public List<Objetos> GetObjetos()
    {
        return objetos;
    }

    // Armazenar as fases
    public void SetFases(List<Fases> fases)
    {
        this.fases = fases;
    }

    /// <summary>
    /// Returns the stored list, which is null until SetFases is called, for example by AlterarSave.
    /// </summary>
    public List<Fases> GetFases()
    {
        return fases;
    }
}
