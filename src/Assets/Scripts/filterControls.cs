using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public class filterControls : MonoBehaviour
{
    PostProcessVolume volume;
    ColorGrading colorGrading;

    [SerializeField]
    private Slider sliderR;

    [SerializeField]
    private Slider sliderG;

    [SerializeField]
    private Slider sliderB;

    int valueR;
    int valueG;
    int valueB;

    //Pega o "Posprocessvolume" e o "Colorgrading" do jogo
    void Start()
    {
        volume=GetComponent<PostProcessVolume>();
        // If the profile has no ColorGrading, colorGrading stays null and FilterColorControlling
        // would fail.
        volume.profile.TryGetSettings(out colorGrading);
    }

    // Update is called once per frame
    //Verifica o valor que o usuario alterou os slinders r,g,b (red, green, blue)
    //Chama uma função que altera os filtros com os valores que foram pegos com o slinder
    void Update()
    {


        // The cast truncates slider values toward zero, e.g. 99.7 becomes 99.
        valueR = (int) sliderR.value;
        valueG = (int) sliderG.value;
        valueB = (int) sliderB.value;

        FilterColorControlling(valueR, valueG, valueB);
        
    }

    //Somando as 3 cores ativadas, temos como resultado a coloração branca
    //Muda a filter red/out red in, para alterar o filtro vermelho
    //Muda o filter green out green in, para alterar o filtro verde
    //Muda o filter blue out blue in, para alterar o filtro azul
    //Com os 3 parametros podemos mudar os filtros como você desejar
    public void FilterColorControlling(int r, int g, int b)
    {
        // Only each channel's own-input entry of the mixer is set. At 100 a channel is kept as is,
        // and at 0 it is removed.
        colorGrading.mixerRedOutRedIn.value=r;
        colorGrading.mixerGreenOutGreenIn.value = g;
        colorGrading.mixerBlueOutBlueIn.value = b;
    }
}
