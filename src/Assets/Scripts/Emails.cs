using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;


public class Emails :ScriptableObject
{
    //Controla a fase atual do e-mail
    [Tooltip("Fase atual do jogo")]
    public int faseAtual;


    //Lista dos emails
    [Tooltip("Lista de emails")]
    public List<Mensagem> emails;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }



    //Essa função marca o email como "lido", para ser exibido na UI de maneira correta
    public void MarcarComoLido(string id)
    {

        // Only the first message with a matching id is changed, in both the asset list and the
        // stored list. If no id matches, nothing changes.
        foreach (Mensagem mensagem in emails)
        {
            if (mensagem.id == id)
            {
                mensagem.lido = true;
                break;
            }
        }

        // The stored list is changed and then handed back through SetEmails, so both copies carry
        // the flag.
        List<Mensagem> stored = PersistentVars.instance.GetEmails();


        foreach (Mensagem mensagem in stored)
        {
            if (mensagem.id == id)
            {
                mensagem.lido = true;
                break;
            }
        }

        PersistentVars.instance.SetEmails(stored);


    }

    /// <summary>
    /// Same rule as MarcarComoLido, for the collected-attachment flag.
    /// </summary>
    public void anexoColetado(string id)
    {

        foreach (Mensagem mensagem in emails)
        {
            if (mensagem.id == id)
            {
                mensagem.anexoColetado = true;
                break;
            }
        }

        List<Mensagem> stored = PersistentVars.instance.GetEmails();


        foreach (Mensagem mensagem in stored)
        {
            if (mensagem.id == id)
            {
                mensagem.anexoColetado = true;
                break;
            }
        }

        PersistentVars.instance.SetEmails(stored);

    }



}



//Classe que divide os dados de textos dos emails, como seu id, sua fase, o texto que representa o email.
[System.Serializable]

public class MensagemList
{
    public List<Mensagem> mensagens;
}

[System.Serializable]
public class Mensagem
{
    public string titulo;
    public string descricao;
    public string data;
    public string fase;
    public string id;
    public string tagObjeto;
    public bool lido;
    public bool temAnexo;
    public bool anexoColetado;

    /// <summary>
    /// lido and anexoColetado always start false here.
    /// </summary>
    private Mensagem(string titulo, string descricao, string data, string fase, string id, bool temAnexo, string tagObjeto)
    {
        this.titulo = titulo;
        this.descricao = descricao;
        this.data = data;
        this.fase = fase;
        this.id = id;
        this.lido = false;
        this.temAnexo = temAnexo;
        this.anexoColetado = false;
        this.tagObjeto = tagObjeto;


    }
}
