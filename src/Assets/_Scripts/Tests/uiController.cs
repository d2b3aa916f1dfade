using UnityEngine;
using TMPro;

public class uiController : MonoBehaviour
{

    public GameObject crossHair;
    public GameObject dicasCadeira;
    public GameObject dicasSairCadeira;
    public GameObject dicasDrone;
    public GameObject dicasPc;
    public GameObject dicasObjetos;
    public GameObject dicasFoto;
    public GameObject dicasCaixa1;
    public GameObject dicasCaixa2;
    public GameObject dicasSair;
    public GameObject dicasPorta;
    public GameObject proximaRef;
    public GameObject refAnterior;
    public GameObject droneConfigBtn;
    public GameObject dronePhotoBtn;

    

    public void AtivarDicas(string nomeDica){
        switch(nomeDica){
            case "cadeira":
                dicasCadeira.gameObject.SetActive(true);
                break;
            case "sair cadeira":
                dicasSairCadeira.gameObject.SetActive(true);
                break;
            case "drone":
                dicasDrone.gameObject.SetActive(true);
                break;
            case "PC":
                dicasPc.gameObject.SetActive(true);
                break;
            case "caixa1":
                dicasCaixa1.gameObject.SetActive(true);
                break;
            case "caixa2":
                dicasCaixa2.gameObject.SetActive(true);
                break;
            case "sair":
                dicasSair.gameObject.SetActive(true);
                break;
            case "porta":
                dicasPorta.gameObject.SetActive(true);
                break;
            case "foto":
                dicasFoto.gameObject.SetActive(true);
                break;
            case "objetos":
                dicasObjetos.gameObject.SetActive(true);
                break;
        }

    }


    public void DesativarDicas(string nomeDica){
        switch(nomeDica){
            case "cadeira":
                dicasCadeira.gameObject.SetActive(false);
                break;
            case "sair cadeira":
                dicasSairCadeira.gameObject.SetActive(false);
                break;
            case "drone":
                dicasDrone.gameObject.SetActive(false);
                break;
            case "PC":
                dicasPc.gameObject.SetActive(false);
                break;
            case "caixa1":
                dicasCaixa1.gameObject.SetActive(false);
                break;
            case "caixa2":
                dicasCaixa2.gameObject.SetActive(false);
                break;
            case "sair":
                dicasSair.gameObject.SetActive(false);
                break;
            case "porta":
                dicasPorta.gameObject.SetActive(false);
                break;
            case "foto":
                dicasFoto.gameObject.SetActive(false);
                break;
            case "objetos":
                dicasObjetos.gameObject.SetActive(false);
                break;
            default:
                dicasSair.gameObject.SetActive(false);
                dicasSairCadeira.gameObject.SetActive(false);
                dicasCadeira.gameObject.SetActive(false);
                dicasCaixa1.gameObject.SetActive(false);
                dicasCaixa2.gameObject.SetActive(false);
                dicasFoto.gameObject.SetActive(false);
                dicasObjetos.gameObject.SetActive(false);
                dicasPc.gameObject.SetActive(false);
                dicasPorta.gameObject.SetActive(false);
                break;
        }
    }

    public void BotoesRef(bool active) {
        proximaRef.gameObject.SetActive(active);
        refAnterior.gameObject.SetActive(active);
    }

    public void BotoesDrone(bool active) {
        droneConfigBtn.gameObject.SetActive(active);
        dronePhotoBtn.gameObject.SetActive(active);
    }

    public void CrossHair(bool active) {
        crossHair.gameObject.SetActive(active);
    }

    public void MudarCamera(Camera oldCam, Camera newCam){
        newCam.enabled = true;
        newCam.GetComponent<AudioListener>().enabled = true;
        oldCam.enabled = false;
        oldCam.GetComponent<AudioListener>().enabled = false;
    }
}
