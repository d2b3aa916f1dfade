using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class photoObject : MonoBehaviour
{
    /// <summary>
    /// The capture is square, 1920×1920.
    /// </summary>
    public int larguraDaCaptura = 1920;
    public int alturaDaCaptura = 1920;

    public int objectiveR = 0;
    public int objectiveG = 0;
    public int objectiveB = 0;
    public int objectiveBrilho = 0;
    public int objectiveSaturacao = 0;
    public int objectiveTransparencia = 0;
    
    public Quaternion objectiveRot;
    public string tagObjeto;
    public string id;

    public bool completed = false;
    public bool comparacaoPendente = false;
    public float tempoDecorrido = 0f;
    public levelGuess levelGuess;
    public GameObject cameraDrone;
    public GameObject cameraFotoPositionObj;
    public GameObject camTeste;
    PostProcessVolume volume;
    ColorGrading colorGrading;
    public bool blackborded = false;
    public Transform posicaoObjeto;
    public Transform itemsDeposito;

    // Start is called before the first frame update
    void Start()
    {   
        completed = false;

        // Gerando os valores do objetivo
        objectiveR = UnityEngine.Random.Range(75, 125);
        objectiveG = UnityEngine.Random.Range(75, 125);
        objectiveB = UnityEngine.Random.Range(75, 125);
        objectiveBrilho = UnityEngine.Random.Range(75, 125);
        objectiveSaturacao = UnityEngine.Random.Range(75, 125);
        objectiveTransparencia = UnityEngine.Random.Range(75, 125);
        
        // The X tilt is 10–39 degrees, the Y heading 0–359 degrees, and Z is always 0.
        objectiveRot = Quaternion.Euler(UnityEngine.Random.Range(10, 40), UnityEngine.Random.Range(0, 360), 0);

        // Funcao de pegar a imagem e codificar

        RenderizarImagemAsync();
        // Registrando a foto no levelGuess
        this.levelGuess.photos.Add(this);
    }

    void Update()
    {
        if(completed)
        {
            // Child 2 is shown once the photo is completed. Child 0/0 holds the printed image.
            transform.GetChild(2).gameObject.SetActive(true);
        }
        
        if(comparacaoPendente)
        {
            // This path must match caminhoCaptura in RenderizarImagemAsync, which uses the same
            // id.
            string caminho = Path.Combine(Application.persistentDataPath, "Resources/Imagens/ImagemCapturada_" + id + ".png");
            if(File.Exists(caminho))
            {
                comparacaoPendente = false;
                byte[] imageBytes = File.ReadAllBytes(caminho);
                // The 2×2 size is only a placeholder. LoadImage resizes the texture to the PNG's
                // size.
                Texture2D loadedTexture = new Texture2D(2, 2);
                loadedTexture.LoadImage(imageBytes);
                transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.mainTexture = loadedTexture;
            }
            else
            {
                tempoDecorrido += Time.deltaTime;
            }
        }
        if(completed && cameraFotoPositionObj != null)
        {
            Destroy(cameraFotoPositionObj);
        }
    }

    // Função de renderização assíncrona
    public async void RenderizarImagemAsync()
    {

        // Instanciando objeto da gaveta
        GameObject objetoAlvo = null;
        // The copy is matched by itemFotografia.nome against tagObjeto, and only the first match
        // is used. With no match, the capture runs with no object.
        foreach (Transform objGaveta in itemsDeposito)
        {
            if (objGaveta.GetComponent<itemFotografia>().nome == tagObjeto)
            {
                objetoAlvo = Instantiate(objGaveta.gameObject);
                objetoAlvo.SetActive(true);
                objetoAlvo.transform.position = posicaoObjeto.position;
                objetoAlvo.transform.rotation = posicaoObjeto.rotation;
                objetoAlvo.transform.localScale = objGaveta.localScale;
                objetoAlvo.transform.SetParent(posicaoObjeto);
                // SetChildrenLayer sets only descendants, so the root layer is set separately
                // here.
                objetoAlvo.layer = LayerMask.NameToLayer("ObjPrintRefDrone");

                SetChildrenLayer(objetoAlvo.transform, LayerMask.NameToLayer("ObjPrintRefDrone"));
                break;
            }
        }


        // Configurar a RenderTexture
        RenderTexture renderTexture = new RenderTexture(larguraDaCaptura, alturaDaCaptura, 24);

        // On this path no file is written and comparacaoPendente stays false, so Update never
        // loads an image.
        if (cameraDrone == null)
        {
            Debug.LogError("cameraDrone is null. Cannot instantiate camera.");
            return;
        }

        // Instanciar a câmera na posição e rotação da cameraDrone
        cameraFotoPositionObj = Instantiate(camTeste, cameraDrone.transform.position, cameraDrone.transform.rotation);
        // The camTeste hierarchy must have the camera at child 0/0 and a renderer at child 0.
        GameObject cameraFotoObj = cameraFotoPositionObj.transform.GetChild(0).GetChild(0).gameObject;
        // The position stays at the drone, but the rotation is replaced by the objective.
        cameraFotoPositionObj.transform.rotation = this.objectiveRot;

        // Mudando o filtro da cor:
        volume = cameraFotoObj.GetComponent<PostProcessVolume>();
        // If the profile has no ColorGrading, colorGrading stays null and FilterColorControlling
        // throws.
        volume.profile.TryGetSettings(out colorGrading);

        Renderer childRenderer = cameraFotoPositionObj.transform.GetChild(0).gameObject.GetComponent<Renderer>();
        if (childRenderer != null)
        {
            childRenderer.material.color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
        }
        else
        {
            Debug.LogError("Renderer component not found on the GameObject.");
        }

        FilterColorControlling(colorGrading, objectiveR, objectiveG, objectiveB);

        // Configurar a câmera da foto
        Camera cameraFoto = cameraFotoObj.GetComponent<Camera>();
        // A 10-degree field of view gives a narrow, zoomed view.
        cameraFoto.fieldOfView = 10f;
        cameraFoto.targetTexture = renderTexture;


        // Renderizar a cena
        cameraFoto.Render();
                
        // Ler os pixels da RenderTexture para uma Texture2D
        RenderTexture.active = renderTexture;
        Texture2D image = new Texture2D(larguraDaCaptura, alturaDaCaptura, TextureFormat.RGB24, false);
        image.ReadPixels(new Rect(0, 0, larguraDaCaptura, alturaDaCaptura), 0, 0);
        image.Apply();

        // Codificar a imagem para PNG
        byte[] bytes = image.EncodeToPNG();

        // Define o diretorio da foto
        string diretorioCaptura = Path.Combine(Application.persistentDataPath, "Resources/Imagens");

        // Criando o diretório caso não exista
        if (!Directory.Exists(diretorioCaptura))
        {
            Directory.CreateDirectory(diretorioCaptura);
        }

        // Salvando a imagem no diretório utilizado para cada objeto
        string caminhoCaptura = Path.Combine(diretorioCaptura, "ImagemCapturada_" + id + ".png");
        // Only the file write runs off the main thread. The code after await resumes on Unity's
        // main thread, where Destroy may be called.
        await Task.Run(() => File.WriteAllBytes(caminhoCaptura, bytes));

        // Limpar a câmera e a RenderTexture localmente
        cameraFoto.targetTexture = null;
        RenderTexture.active = null;

        // Limpar os recursos da RenderTexture local
        Destroy(renderTexture);
        // Remover a câmera instanciada

        Destroy(cameraFotoObj);

        // Removendo o objeto "fake" da cena:
        Destroy(objetoAlvo);
        Destroy(cameraFotoPositionObj);
        
        // This is set only after the write finishes, so Update normally finds the file on its
        // first check.
        comparacaoPendente = true;
        tempoDecorrido = 0;
    }

    /// <summary>
    /// The layer moves through LayerMask by implicit int conversion. The method walks all
    /// descendants depth-first.
    /// </summary>
    public void SetChildrenLayer(Transform transform, LayerMask layer)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.layer = layer;
            if (child.childCount > 0)
            {
                SetChildrenLayer(child, layer);
            }
        }
    }

    public void FilterColorControlling(ColorGrading colorGrading, int r, int g, int b)
    {
        colorGrading.mixerRedOutRedIn.value = r;
        colorGrading.mixerGreenOutGreenIn.value = g;
        colorGrading.mixerBlueOutBlueIn.value = b;
    }

    public bool Validate(Transform droneTransform, GameObject objetoUtilizado, int sliderR, int sliderG, int sliderB, int brilho, int saturacao, int transparencia)
    {
        Debug.Log("-------- Validando...");
        // A completed photo returns true without checking again.
        if(this.completed) return true;
        bool isColorCompleted = false;
        bool isRotationCompleted = false;
        Vector3 currentRot = droneTransform.rotation.eulerAngles;
        bool isObjectRightPosition = objetoUtilizado != null ? objetoUtilizado.tag == this.tagObjeto : false;

        int diffR = Mathf.Abs(sliderR - this.objectiveR);
        int diffG = Mathf.Abs(sliderG - this.objectiveG);
        int diffB = Mathf.Abs(sliderB - this.objectiveB);
        int diffBrilho = Mathf.Abs(brilho - this.objectiveBrilho);
        int diffSaturacao = Mathf.Abs(saturacao - this.objectiveSaturacao);
        int diffTransparencia = Mathf.Abs(transparencia - this.objectiveTransparencia);
        // Each of the six values must be within ±10 inclusive. For example, an objective of 100
        // accepts 90 to 110.
        isColorCompleted = diffR <= 10 && diffG <= 10 && diffB <= 10 && diffBrilho <= 10 && diffSaturacao <= 10 && diffTransparencia <= 10;
        
        // DeltaAngle wraps around the circle, so 355 against 5 counts as 10 degrees.
        float diffX = Mathf.Abs(Mathf.DeltaAngle(currentRot.x, this.objectiveRot.eulerAngles.x));
        float diffY = Mathf.Abs(Mathf.DeltaAngle(currentRot.y, this.objectiveRot.eulerAngles.y));
        isRotationCompleted = diffX <= 10.0f && diffY <= 10.0f;
        if(isRotationCompleted) this.completed = true;

        this.completed = isColorCompleted && isRotationCompleted && isObjectRightPosition;
        return this.completed;
    }

    // Valida as cores e obtém a pontuação por cor
    public bool ValidateColors(int sliderR, int sliderG, int sliderB, out int pontosCores)
    {
        // Always returns true. A photo that is already completed gets 0 points.
        pontosCores = 0;

        if(this.completed) return true; // Se a foto já foi feita, não valida novamente

        int diffR = Mathf.Abs(sliderR - this.objectiveR);
        int diffG = Mathf.Abs(sliderG - this.objectiveG);
        int diffB = Mathf.Abs(sliderB - this.objectiveB);
        
        bool diffRCompleted = diffR <= 10;
        bool diffGCompleted = diffG <= 10;
        bool diffBCompleted = diffB <= 10;

        // Each channel within ±10 adds 1000 points, for at most 3000.
        pontosCores += diffRCompleted ? 1000 : 0;
        pontosCores += diffGCompleted ? 1000 : 0;
        pontosCores += diffBCompleted ? 1000 : 0;

        Debug.Log("Pontos por cor: " + pontosCores);

        // The photo is marked complete whether or not any channel matched.
        this.completed = true; // Marca a foto como completa
        return this.completed;
    }

    // Valida a posição do objeto e obtém o valor a ser adicionado à pontuação deste atributo
    public int ValidatePosition(Transform droneTransform, GameObject objetoUtilizado, out int pontosPorDistancia)
    {
        pontosPorDistancia = 0;

        // Return values: -1 already completed, 0 wrong object or beyond 20 degrees, 1 within 20, 2
        // within 5, 3 within 1.
        if(this.completed) return -1; // Se a foto já foi feita, não valida novamente (retorna -1)

        Vector3 currentRot = droneTransform.rotation.eulerAngles;

        Debug.Log((objetoUtilizado != null ? objetoUtilizado.tag : "null") + " " + tagObjeto);

        bool isObjectRightPosition = objetoUtilizado != null ? objetoUtilizado.tag == this.tagObjeto : false;
        if(!isObjectRightPosition) return 0; // Se o objeto não está na posição correta, retorna 0 pontos

        // Pontos por distância
            // Calcula a diferença de rotação entre o atual e o alvo
            float diffX = Mathf.Abs(Mathf.DeltaAngle(currentRot.x, this.objectiveRot.eulerAngles.x));
            float diffY = Mathf.Abs(Mathf.DeltaAngle(currentRot.y, this.objectiveRot.eulerAngles.y));
            
            // Retorna a pontuação obtida para ser adicionada
            pontosPorDistancia = Convert.ToInt32(Mathf.Max(0f, 10.0f - diffX) * 100 + Mathf.Max(0f, 10.0f - diffY) * 100); //Divide os pontos entre rotação em X e em Y

            // Determina a faixa de proximidade da rotação em relação ao alvo

            // Muito Longe
            if(!limiteDiff(diffX, diffY, 1.0f))
            {
                if(!limiteDiff(diffX, diffY, 5.0f))
                {
                    if (!limiteDiff(diffX, diffY, 20.0f))
                    {
                        return 0;
                    }
                    else return 1; // Ta longe, quase 0 pontos
                }
                else return 2; // Esta perto, ta bom quase ok
            }
            else return 3; // Você acertou, parabéns
    }

    // Dae uns limites pra diferença do angulo da rotação da câmera para a imagem
    public bool limiteDiff(float diffX, float diffY, float limite)
    {
        // Both axes must be within the limit, inclusive.
        return diffX <= limite && diffY <= limite;
    }
}
