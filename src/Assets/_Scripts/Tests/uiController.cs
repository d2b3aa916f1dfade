/*
 * Shows and hides HUD elements: hint panels chosen by a string key, paired reference and drone
 * buttons, and the crosshair. It also switches the active camera. All objects are assigned in the
 * inspector, and the key strings must match the case labels exactly, including case.
 */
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

    

    /// <summary>
    /// An unknown key does nothing here.
    /// </summary>
    public void AtivarDicas(string nomeDica){
        switch(nomeDica){
            case "cadeira":
                dicasCadeira.SetActive(true);
                break;
            case "sair cadeira":
                dicasSairCadeira.SetActive(true);
                break;
            case "drone":
                dicasDrone.SetActive(true);
                break;
            case "PC":
                dicasPc.SetActive(true);
                break;
            case "caixa1":
                dicasCaixa1.SetActive(true);
                break;
            case "caixa2":
                dicasCaixa2.SetActive(true);
                break;
            case "sair":
                dicasSair.SetActive(true);
                break;
            case "porta":
                dicasPorta.SetActive(true);
                break;
            case "foto":
                dicasFoto.SetActive(true);
                break;
            case "objetos":
                dicasObjetos.SetActive(true);
                break;
        }

    }


    public void DesativarDicas(string nomeDica){
        switch(nomeDica){
            case "cadeira":
                dicasCadeira.SetActive(false);
                break;
            case "sair cadeira":
                dicasSairCadeira.SetActive(false);
                break;
            case "drone":
                dicasDrone.SetActive(false);
                break;
            case "PC":
                dicasPc.SetActive(false);
                break;
            case "caixa1":
                dicasCaixa1.SetActive(false);
                break;
            case "caixa2":
                dicasCaixa2.SetActive(false);
                break;
            case "sair":
                dicasSair.SetActive(false);
                break;
            case "porta":
                dicasPorta.SetActive(false);
                break;
            case "foto":
                dicasFoto.SetActive(false);
                break;
            case "objetos":
                dicasObjetos.SetActive(false);
                break;
            // Any unmatched key, for example an empty string, hides all hint panels except the
            // drone one.
            default:
                dicasSair.SetActive(false);
                dicasSairCadeira.SetActive(false);
                dicasCadeira.SetActive(false);
                dicasCaixa1.SetActive(false);
                dicasCaixa2.SetActive(false);
                dicasFoto.SetActive(false);
                dicasObjetos.SetActive(false);
                dicasPc.SetActive(false);
                dicasPorta.SetActive(false);
                break;
        }
    }

    public void BotoesRef(bool active) {
        proximaRef.SetActive(active);
        refAnterior.SetActive(active);
    }

    public void BotoesDrone(bool active) {
        droneConfigBtn.SetActive(active);
        dronePhotoBtn.SetActive(active);
    }

    public void CrossHair(bool active) {
        crossHair.SetActive(active);
    }

    /// <summary>
    /// The new camera and its listener are enabled before the old ones are disabled. Both cameras
    /// must carry an AudioListener, or GetComponent returns null and the call throws.
    /// </summary>
    public void MudarCamera(Camera oldCam, Camera newCam){
        newCam.enabled = true;
        newCam.GetComponent<AudioListener>().enabled = true;
        oldCam.enabled = false;
        oldCam.GetComponent<AudioListener>().enabled = false;
    }
}
