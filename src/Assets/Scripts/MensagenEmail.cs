/*
 * Drives one email entry in the in-game mailbox. Start fills in the title and a short preview, and
 * restores the read and attachment-collected state from the Mensagem. AlternarEmail switches
 * between the full text and the preview. When the email has an attachment, the full view also
 * shows the footer, and each switch asks the parent's TestePc to refresh. ImprimirReferencias
 * spawns a polaroid at the printer, hands it the scene references and email data it needs, and
 * marks the matching email in PersistentVars as having its attachment collected.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MensagenEmail : MonoBehaviour
{
    public Mensagem email;
    public Sprite emailAberto;
    public GameObject cameraDrone;

    public GameObject rodaPe;
    public GameObject botaoAnexo;
    public GameObject conteudo;
    public GameObject titulo;
    public GameObject conteudoEmail;
    public GameObject impresora;
    public GameObject polaroidPrefab;
    public GameObject foto;
    public GameObject camTeste;

    public bool expandido = false;

    public levelGuess levelGuess;
    public Transform posicaoObjeto;
    public Transform itemsDeposito;

    // Start is called before the first frame update
    void Start()
    {
        // Restores saved state: the attachment button is greyed out only when the email has an
        // attachment that was already collected, and the opened-envelope sprite is shown when the
        // email was read.
        if(email.temAnexo && email.anexoColetado)
        {
            DesabilitarBotaoAnexo();
        }

        if(email.lido)
        {
            MarcarComoLido();
        }

        string previaMensagem = email.descricao;

        titulo.GetComponent<TMP_Text>().text = email.titulo;
        // Long descriptions get a shortened preview; formatarPreviaEmail needs at least 30
        // characters, which this check guarantees.
        if(previaMensagem.Length > 30)
        {
            conteudo.GetComponent<TMP_Text>().text = formatarPreviaEmail(previaMensagem);
        }
        else
        {
            conteudo.GetComponent<TMP_Text>().text = previaMensagem;
        }
        

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ImprimirReferencias()
    {
        //Instanciar o objeto da polariod
        //Posicao em cima do objeto de instanciuação da photoValidation

        foto = Instantiate(polaroidPrefab, impresora.transform.position, impresora.transform.rotation);
        // The polaroid's photoObject gets the scene references it needs to build its reference
        // picture, plus the email's id and object tag, which name the picture file and the object
        // to match.
        foto.GetComponent<photoObject>().posicaoObjeto = this.posicaoObjeto;
        foto.GetComponent<photoObject>().itemsDeposito = this.itemsDeposito;
        foto.GetComponent<photoObject>().levelGuess = this.levelGuess;
        foto.GetComponent<photoObject>().cameraDrone = cameraDrone;
        foto.GetComponent<photoObject>().camTeste = camTeste;
        foto.GetComponent<photoObject>().id = email.id;
        foto.GetComponent<photoObject>().tagObjeto = email.tagObjeto;

        // Marca como anexo recolhido localmente
        //Persistencia aqui
        // Pega os emails salvos
        List<Mensagem> listaEmails = PersistentVars.instance.GetEmails();
        // Marca o anexo como coletado
        foreach(Mensagem bd in listaEmails)
        {
            // Stops at the first stored email with the same id, so only that entry is flagged.
            if(bd.id == email.id)
            {
                bd.anexoColetado = true;
                break;
            }
        }
        // Atualiza o serializado no arquivo
        PersistentVars.instance.SetEmails(listaEmails);

        DesabilitarBotaoAnexo();
    }

    public void DesabilitarBotaoAnexo()
    {
        botaoAnexo.GetComponent<Image>().color = Color.gray;
        botaoAnexo.GetComponent<Button>().interactable = false;
        botaoAnexo.transform.GetChild(0).GetComponent<TMP_Text>().text = "Anexo Coletado";
    }

    public void DesativarRodaPe()
    {
        rodaPe.SetActive(false);
    }

    public void AtivarRodaPe()
    {
        rodaPe.SetActive(true);
    }

    public void MarcarComoLido()
    {
        email.lido = true;
        conteudoEmail.transform.GetChild(0).GetComponent<Image>().sprite = emailAberto;
    }

    public void ExpandirEmail()
    {
        if(email.temAnexo)
        {
            AtivarRodaPe();
        }
        MarcarComoLido();
        
        conteudo.GetComponent<TMP_Text>().text = email.descricao;
    }

    public void ContrairEmail()
    {
        if(email.temAnexo)
        {
            DesativarRodaPe();
        }
        string previaMensagem = email.descricao;
        if(previaMensagem.Length > 30)
        {
            conteudo.GetComponent<TMP_Text>().text = formatarPreviaEmail(previaMensagem);
        }
        else
        {
            conteudo.GetComponent<TMP_Text>().text = previaMensagem;
        }
    }

    public string formatarPreviaEmail(string conteudo)
    {
        // Example: a 40-character text with a newline at index 12 becomes its first 12 characters
        // with no ellipsis; with no newline in the first 30 characters it becomes those 30 plus
        // "...".
        string novaConteudo = conteudo.Substring(0, 30) + "...";
        if(novaConteudo.Contains("\n"))
        {
            novaConteudo = novaConteudo.Substring(0, novaConteudo.IndexOf("\n"));
        }
        return novaConteudo;
    }

    public void AlternarEmail()
    {
        if(!expandido)
        {
            ExpandirEmail();
            // The parent object must carry a TestePc component; expandido flips only after the
            // refresh call.
            transform.parent.GetComponent<TestePc>().RefeshEmailsTrigger();
            expandido = true;
        }
        else
        {
            ContrairEmail();
            transform.parent.GetComponent<TestePc>().RefeshEmailsTrigger();
            expandido = false;
        }
    }
}
