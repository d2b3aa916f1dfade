/*
 * Builds the in-game email list on a UI panel. CarregarEmails keeps the messages from
 * PersistentVars whose phase is at or below the current one. It resets the read and attachment
 * flags of messages in the current phase and adds their attachments to levelGuess.itemsTotais. It
 * then instantiates one prefab per message and wires scene references into it. RefreshEmails
 * forces the layout to rebuild, both at once and after the frame ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestePc : MonoBehaviour
{
    public List<Mensagem> emailStatus;
    public GameObject emailPrefab;
    public GameObject impresora;
    public GameObject cameraDrone;
    public FPSController gameController;

    public levelGuess levelGuess;
    public Transform posicaoObjeto;
    public Transform itemsDeposito;

    LayoutGroup layoutGroup;

    void Start()
    {
        emailStatus = new List<Mensagem>();
        layoutGroup = GetComponent<LayoutGroup>();
        CarregarEmails();
        StartCoroutine(RefreshEmails());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator RefreshEmails()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
        // The second rebuild after the frame ends picks up sizes that the new children only report
        // once they have been laid out.
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }

    public void RefeshEmailsTrigger() {
        StartCoroutine(RefreshEmails());
    }

    public void CarregarEmails() {

        foreach (Mensagem mensagem in PersistentVars.instance.GetEmails()) {
            // int.Parse throws a FormatException for a phase string that is not numeric.
            if (int.Parse(mensagem.fase) <= PersistentVars.instance.GetFase()) {
                emailStatus.Add(mensagem);
            }
        }

        foreach (Mensagem mensagem in emailStatus) {
            // This is a string comparison, so a phase stored as "03" does not match phase 3 here,
            // even though it passed the numeric filter above.
            if (mensagem.fase == PersistentVars.instance.GetFase().ToString()) {
                mensagem.lido = false;
                mensagem.anexoColetado = false; //resetar a condição pois o ciclo atual reseta o emulador
                if (mensagem.temAnexo) {
                    levelGuess.itemsTotais += 1;
                }
            }
        }
        ConstruirEmails(emailStatus);
    }

    public void ConstruirEmails(List<Mensagem> emails) {
        foreach (Mensagem mensagem in emails) {
            
            GameObject emailObj = Instantiate(emailPrefab, transform);
            MensagenEmail mensagenEmail = emailObj.GetComponent<MensagenEmail>();
            mensagenEmail.posicaoObjeto = posicaoObjeto;
            mensagenEmail.itemsDeposito = itemsDeposito;
            mensagenEmail.email = mensagem;
            mensagenEmail.impresora = impresora;
            mensagenEmail.cameraDrone = cameraDrone;
            mensagenEmail.levelGuess = levelGuess;
        }
    }

    public void DesligarPc() {
        gameController.computerView = false;
    }
}
