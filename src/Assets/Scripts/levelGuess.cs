/*
 * Scores drone photos against the level's objectives and saves the result. ValidaPosicaoDrone
 * casts a ray from the drone and asks each uncompleted photoObject to rate the hit, returning a
 * level from 1 to 3; FPSController also calls it every frame for its aiming border. TirarFoto adds
 * that level's bonus to distance and colour points from the RGB sliders, counts completed items,
 * and sets FPSController.faseEnd when the count reaches itemsTotais. FinalizarFase writes the
 * score, stars and unlocks into PersistentVars and the slot's JSON save, then loads the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using TMPro;

public class levelGuess : MonoBehaviour
{
    public List<photoObject> photos = new List<photoObject>();
    [SerializeField] private Transform objectivePivotPosition;
    [SerializeField] private Transform dronePivotPosition;
    [SerializeField] private Transform dronePosition;
    public LayerMask objective;
    [SerializeField] private Slider sliderR;
    [SerializeField] private Slider sliderG;
    [SerializeField] private Slider sliderB;
    [SerializeField] private Slider sliderBrilho;
    [SerializeField] private Slider sliderSaturacao;
    [SerializeField] private Slider sliderTransparencia;
    [SerializeField] private AudioSource right;
    private bool valid;
    public bool isAllAttachimentsCollected;
    public int pontosAcumulados = 0;
    /// <summary>
    /// Raised only by a photo that passes colour validation, and compared by equality with
    /// itemsTotais.
    /// </summary>
    private int itemsCompletos = 0;
    public int itemsTotais = 0;
    public FPSController fpsController;

    // Update is called once per frame
    void Update()
    {
    }


    //Validação da posição do drone e das cores da foto após tirada
    public void TirarFoto()
    {
        int itemMaisProximo = -1;
        bool photoCorrect = false;
        int pontosTotais = 0;
        int pontosPorDistancia;
        int resultado = ValidaPosicaoDrone(out itemMaisProximo, out pontosPorDistancia);

        Debug.Log("Pontos por distancia: " + pontosPorDistancia);
        pontosTotais += pontosPorDistancia;
        // Verifica se o item mais próximo é diferente de -1 e se já foi completado anteriormente
        if (itemMaisProximo != -1 && photos[itemMaisProximo].completed)
        {
            Debug.Log("Item já completado");
            resultado = -1;
        }

        int pontosPorCor = 0;
        if (resultado > 0)
        {
            Debug.Log("Item encontrado" + "\nDistanciaPosicaoDrone: " + resultado);

            // Levels 1, 2 and 3 add 2500, 5000 and 7500 points.
            if (resultado == 1)
            {
                pontosTotais += 2500;
            }
            else if (resultado == 2)
            {
                pontosTotais += 5000;
            }
            else if (resultado == 3)
            {
                pontosTotais += 7500;
            }

            photoCorrect = ValidaCores(itemMaisProximo, out pontosPorCor);
            Debug.Log("Item validacao Cores: " + photoCorrect);
        }
        else
        {
            Debug.Log("Item não encontrado");
        }

        // Points are banked only when the colours validate. For example, level 2 with 1000
        // distance and 2000 colour points adds 8000; otherwise the shot adds nothing.
        if (photoCorrect)
        {
            Debug.Log("ValidacaoCores: " + photoCorrect);
            pontosTotais += pontosPorCor;
            pontosAcumulados += pontosTotais;
            itemsCompletos++;
        }


        Debug.Log("itemsCompletos: " + itemsCompletos);
        Debug.Log("itemsTotais: " + itemsTotais);
        if (itemsCompletos == itemsTotais)
        {
            Debug.Log("All completed");
            fpsController.faseEnd = true;
        }
    }

    //Valida o a cor da foto com a do objetivo
    public bool ValidaCores(int index, out int pontosPorCor)
    {
        // Slider values are truncated to int before comparison.
        int solvingR = (int)sliderR.value;
        int solvingG = (int)sliderG.value;
        int solvingB = (int)sliderB.value;

        return photos[index].ValidateColors(solvingR,
            solvingG, solvingB, out pontosPorCor);
    }

    //Valida a posição do drone pelo degree
    public int ValidaPosicaoDrone(out int indexItemEncontrado, out int pontosPorDistancia)
    {
        // Lança o raio a partir da posição e direção do drone
        Ray ray = new Ray(dronePosition.position, dronePosition.forward);

        Debug.DrawRay(ray.origin, ray.direction * 10.0f, Color.white);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10.0f, objective))
        {
            // The first uncompleted photo in list order that returns a positive result wins, so
            // list order decides ties.
            for (int i = 0; i < photos.Count; i++)
            {
                photoObject obj = photos[i];
                if(!obj.completed)
                {
                    int resultadoPosicao = obj.ValidatePosition(dronePivotPosition, hit.collider.gameObject, out pontosPorDistancia);

                    if (resultadoPosicao > 0)
                    {
                        indexItemEncontrado = i;
                        return resultadoPosicao;
                    }
                }

            }
            // A miss gives index -1, 0 points and result 0, which FPSController shows as the empty
            // border.
            indexItemEncontrado = -1;
            pontosPorDistancia = 0;
            return 0;
        }

        indexItemEncontrado = -1;
        pontosPorDistancia = 0;
        return 0;


    }
    public void FinalizarFase()
    {
        
        List<Fases> fases = PersistentVars.instance.GetFases();
        Debug.Log("Fases count: " + fases.Count);
        foreach (Fases fase in fases)
        {
            if (fase.id == PersistentVars.instance.GetFase())
            {
                Debug.Log("Fase atual: " + fase.id);
                fase.Concluida = true;

                // The record changes only when the new score is higher, and stars are recounted
                // then. For example, with 2 items the maximum is 22000, and 12000 points beats the
                // 6600 and 11000 thresholds but not 15400, giving 2 stars.
                if (fase.Pontos < pontosAcumulados)
                {
                    fase.Pontos = pontosAcumulados;
                    fase.PontuacaoMaxima = 11000*itemsTotais;
                    fase.Estrelas = 0;

                    if(fase.PontuacaoMaxima*0.7 < pontosAcumulados)
                    {
                        fase.Estrelas++;
                    }
                    if(fase.PontuacaoMaxima*0.5 < pontosAcumulados)
                    {
                        fase.Estrelas++;
                    }
                    if(fase.PontuacaoMaxima*0.3 < pontosAcumulados)
                    {
                        fase.Estrelas++;
                    }
                }
            }
            else if (fase.id == PersistentVars.instance.GetFase() + 1)
            {
                Debug.Log("Fase desbloqueada: " + fase.id);
                fase.Desbloqueada = true;
                //Mudar o motivo do bloqueio
                fase.MotivoBloqueio = "";
            }
        }
        PersistentVars.instance.SetFases(fases);
        //salvar no json
        string path = Application.persistentDataPath + "/saves/slot_" + PersistentVars.instance.GetSlotAtual() + ".json";
        // Without a save file, only the in-memory PersistentVars data holds the result.
        if (!File.Exists(path))
        {
            Debug.Log("Arquivo não encontrado");
        }
        else
        {
            // The existing save is read so fields other than fases, emails and objetos keep their
            // stored values when it is rewritten.
            string json = File.ReadAllText(path);
            SaveSlot save = JsonUtility.FromJson<SaveSlot>(json);
            save.fases = PersistentVars.instance.GetFases();
            save.emails = PersistentVars.instance.GetEmails();
            save.objetos = PersistentVars.instance.GetObjetos();
            File.WriteAllText(path, JsonUtility.ToJson(save));
        }

        SceneManager.LoadScene("Menu Principal");
    }
}
