// O papel do anfitrião: monta em código as cenas como o editor do Unity as guardaria.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static class Cenas
{
    // Camadas de usuário do projeto
    public const int Cadeira = 8, Tablet = 9, Computador = 10, Foto = 11, Objetivos = 12, Caixa = 13, Porta = 14, ObjPrintRefDrone = 15, Objetos = 16;

    /// <summary>
    /// Pairs each layer constant (8 to 16) with its name through Motor, then registers the three
    /// scene builders under their scene names. The builders below build their layer masks from the
    /// numeric constants, not from these names.
    /// </summary>
    public static void Registrar()
    {
        Motor.DefinirCamada(Cadeira, "cadeira");
        Motor.DefinirCamada(Tablet, "tablet");
        Motor.DefinirCamada(Computador, "computador");
        Motor.DefinirCamada(Foto, "photo");
        Motor.DefinirCamada(Objetivos, "objetivos");
        Motor.DefinirCamada(Caixa, "caixa");
        Motor.DefinirCamada(Porta, "porta");
        Motor.DefinirCamada(ObjPrintRefDrone, "ObjPrintRefDrone");
        Motor.DefinirCamada(Objetos, "Objetos");
        Motor.RegistrarCena("Menu Principal", MenuPrincipal);
        Motor.RegistrarCena("CenaJogo", CenaJogo);
        Motor.RegistrarCena("Teste", Teste);
    }

    // Campo serializado privado, como o Inspector o preenche
    public static void Campo(object alvo, string nome, object valor) =>
        alvo.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(alvo, valor);

    /// <summary>
    /// SetParent with worldPositionStays false keeps the transform's local values, so pos is read
    /// relative to pai. With a null pai the object is a root and pos is its world position.
    /// </summary>
    static GameObject Objeto(string nome, Transform pai, Vector3 pos, params Type[] componentes)
    {
        var go = new GameObject(nome, componentes);
        go.transform.SetParent(pai, false);
        go.transform.localPosition = pos;
        return go;
    }

    /// <summary>
    /// Builds a new type array with RectTransform first and the requested components after it. For
    /// example, Ui("X", p, typeof(Image)) asks Objeto for [RectTransform, Image]. UI objects always
    /// start at local position zero.
    /// </summary>
    static GameObject Ui(string nome, Transform pai, params Type[] componentes)
    {
        var tipos = new Type[componentes.Length + 1];
        tipos[0] = typeof(RectTransform);
        componentes.CopyTo(tipos, 1);
        return Objeto(nome, pai, Vector3.zero, tipos);
    }

    /// <summary>
    /// Deactivates the object and returns it, so a creation call can sit inside an assignment. The
    /// stored reference then points at an object that starts hidden.
    /// </summary>
    static GameObject Inativo(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// Adds a TextMeshProUGUI and sets its text through the TMP_Text base type, which that
    /// component derives from.
    /// </summary>
    static GameObject Texto(string nome, Transform pai, string texto)
    {
        var go = Ui(nome, pai, typeof(TextMeshProUGUI));
        go.GetComponent<TMP_Text>().text = texto;
        return go;
    }

    static GameObject Imagem(string nome, Transform pai, Sprite sprite)
    {
        var go = Ui(nome, pai, typeof(Image));
        go.GetComponent<Image>().sprite = sprite;
        return go;
    }

    // Arte que falta: um placeholder em branco
    public static Sprite Arte(string nome)
    {
        // Creates a new 1x1 texture with a rect covering its single pixel and a pivot at (0, 0).
        // The name is the only thing that tells these placeholder sprites apart.
        Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        s.name = nome;
        return s;
    }

    /// <summary>
    /// A one-sample, one-channel clip at 44100 Hz, not streamed, told apart only by its name.
    /// </summary>
    static AudioClip Som(string nome) => AudioClip.Create(nome, 1, 1, 44100, false);

    /// <summary>
    /// BoxCollider size is in local units, so the world size also follows the transform's scale:
    /// the Caixa below, size one at scale 0.8, spans 0.8 on each axis. "Untagged" is used when no
    /// tag is given.
    /// </summary>
    static GameObject Solido(string nome, Transform pai, Vector3 pos, Vector3 tamanho, int camada, string tag = "Untagged")
    {
        var go = Objeto(nome, pai, pos, typeof(BoxCollider), typeof(MeshRenderer));
        go.GetComponent<BoxCollider>().size = tamanho;
        go.layer = camada;
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// Camera and AudioListener are switched on or off together. In CenaJogo only the player camera
    /// is built enabled, so the other cameras made here add no active listener.
    /// </summary>
    static Camera NovaCamera(string nome, Transform pai, Vector3 pos, bool ativa)
    {
        var go = Objeto(nome, pai, pos, typeof(Camera), typeof(AudioListener));
        go.GetComponent<Camera>().enabled = ativa;
        go.GetComponent<AudioListener>().enabled = ativa;
        return go.GetComponent<Camera>();
    }

    /// <summary>
    /// Range 0 to 200 with the value starting at 100, the midpoint.
    /// </summary>
    static Slider NovoSlider(string nome, Transform pai)
    {
        var s = Ui(nome, pai, typeof(Slider)).GetComponent<Slider>();
        s.minValue = 0;
        s.maxValue = 200;
        s.value = 100;
        return s;
    }

    /// <summary>
    /// Each call creates a new in-memory profile holding one ColorGrading entry, so no two volumes
    /// share a profile.
    /// </summary>
    static PostProcessVolume Volume(GameObject go)
    {
        var v = go.AddComponent<PostProcessVolume>();
        v.profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        v.profile.AddSettings<ColorGrading>();
        return v;
    }

    /// <summary>
    /// Builds the main menu: a PersistentVars root, a root canvas carrying MainMenuController, the
    /// main panel active and four other panels inactive, then a level-button tree handed to
    /// Motor.Prefab.
    /// </summary>
    public static void MenuPrincipal()
    {
        // The reference is not kept; the object stays in the scene as a root with its
        // PersistentVars component.
        new GameObject("PersistentVars", typeof(PersistentVars));
        var canvas = Ui("Canvas", null, typeof(Canvas));
        var menu = canvas.AddComponent<MainMenuController>();
        menu.estrelaAtiva = Arte("estrelaAtiva");
        menu.menuPrincipal = Ui("MenuPrincipal", canvas.transform);
        menu.menuSelecaoFase = Inativo(Ui("MenuSelecaoFase", canvas.transform));
        menu.menuConfiguracoes = Inativo(Ui("MenuConfiguracoes", canvas.transform));
        menu.menuComoJogar = Inativo(Ui("MenuComoJogar", canvas.transform));
        menu.menuCreditos = Inativo(Ui("MenuCreditos", canvas.transform));
        // The level list is a child of the selection panel, so it stays hidden while that panel is
        // inactive.
        menu.seletorDeFases = Ui("SeletorDeFases", menu.menuSelecaoFase.transform, typeof(VerticalLayoutGroup));

        // Prefab do botão de fase: nome, pontuação, três estrelas, selo de concluída e bloqueio
        var botao = Ui("BotaoFase", null, typeof(Image), typeof(Button));
        Texto("Nome", botao.transform, "Fase");
        Texto("Pontuacao", botao.transform, "Pontuação: 0");
        Sprite apagada = Arte("estrelaApagada");
        // i runs from 1 to 3, making Estrela1, Estrela2 and Estrela3, all sharing the single
        // apagada sprite.
        for (int i = 1; i <= 3; i++) Imagem("Estrela" + i, botao.transform, apagada);
        Inativo(Imagem("SeloConcluida", botao.transform, Arte("selo")));
        Inativo(Imagem("Bloqueio", botao.transform, Arte("cadeado")));
        // The button tree is built as a root (null parent); what the menu keeps is Motor.Prefab's
        // result.
        menu.botaoFasePrefab = Motor.Prefab(botao);
    }

    /// <summary>
    /// Builds the game scene in order: controller and canvas, player, office, deposit, cabin and
    /// drone, box inventory, drone menu, photo validation, prefabs, and finally the computer
    /// screen. Later blocks read fields set by earlier ones (fps.droneCamera, the sliders r, g and
    /// b, the email and polaroid objects). Moving a block above the one that assigns what it reads
    /// would hand it an unassigned value.
    /// </summary>
    public static void CenaJogo()
    {
        // Controlador do jogo: dicas e pausa
        var controle = new GameObject("GameController", typeof(uiController), typeof(LevelController));
        var canvas = Ui("Canvas", null, typeof(Canvas));
        var ui = controle.GetComponent<uiController>();
        // Each hint is an inactive text whose object name and shown text are the same string, e.g.
        // "[E] Sentar".
        GameObject Dica(string nome) => Inativo(Texto(nome, canvas.transform, nome));
        ui.crossHair = Imagem("CrossHair", canvas.transform, Arte("mira"));
        ui.dicasCadeira = Dica("[E] Sentar");
        ui.dicasSairCadeira = Dica("[E] Levantar");
        ui.dicasDrone = Dica("[F] Pegar tablet");
        ui.dicasPc = Dica("[F] Usar computador");
        ui.dicasObjetos = Dica("[Clique] Guardar na caixa");
        ui.dicasFoto = Dica("[F] Pregar foto");
        ui.dicasCaixa1 = Dica("[Clique] Abrir caixa [F] Carregar");
        ui.dicasCaixa2 = Dica("[F] Soltar caixa");
        ui.dicasSair = Dica("[F] Sair");
        ui.dicasPorta = Dica("[E] Finalizar fase");
        // The pause menu is an inactive child of the canvas, given to the LevelController on the
        // same object as uiController.
        controle.GetComponent<LevelController>().menu = Inativo(Ui("MenuPausa", canvas.transform));

        // O jogador
        var jogador = Objeto("Jogador", null, new Vector3(0, 1, 0), typeof(CharacterController), typeof(FPSController), typeof(soundController));
        var fps = jogador.GetComponent<FPSController>();
        var som = jogador.GetComponent<soundController>();
        // Two separate AudioSource components are added to the player, one per field.
        som.somPlayer = jogador.AddComponent<AudioSource>();
        som.somDrone = jogador.AddComponent<AudioSource>();
        som.passos = new[] { Som("passo1"), Som("passo2") };
        // Index 0 is "pegar caixa", 1 is "abrir caixa" and 2 is "soltar caixa".
        som.caixa = new[] { Som("pegar caixa"), Som("abrir caixa"), Som("soltar caixa") };
        som.objetos = Som("pegar objeto");
        som.papel = Som("papel");
        som.foto = Som("foto");
        fps.gameController = controle;
        // The camera sits 0.6 above the player root, which starts at y 1, so it is at world y 1.6.
        fps.playerCamera = NovaCamera("CameraJogador", jogador.transform, new Vector3(0, 0.6f, 0), true);
        // CarryingPos is a child of the player camera, 0.4 below it and 1 ahead in its local axes,
        // so it follows the camera. The box below receives this same Transform.
        var carryingPos = Objeto("CarryingPos", fps.playerCamera.transform, new Vector3(0, -0.4f, 1f)).transform;
        fps.carryingPos = carryingPos;
        // Each field is a one-layer mask: 1 << Cadeira is 1 << 8 = 256, and 1 << Porta is 1 << 14
        // = 16384.
        fps.cadeira = 1 << Cadeira;
        fps.tablet = 1 << Tablet;
        fps.computador = 1 << Computador;
        fps.photo = 1 << Foto;
        fps.objetivos = 1 << Objetivos;
        fps.caixa = 1 << Caixa;
        fps.porta = 1 << Porta;
        fps.spriteBordaVazia = Arte("bordaVazia");
        fps.spriteBordaBoa = Arte("bordaBoa");
        fps.spriteBordaMuitoBoa = Arte("bordaMuitoBoa");
        fps.boxInventory = new System.Collections.Generic.List<GameObject>();

        // Escritório: cadeira, computador, tablet, impressora, lousa e porta
        fps.cadeiraObject = Solido("Cadeira", null, new Vector3(0, 1, 2), new Vector3(0.8f, 2, 0.5f), Cadeira);
        var computador = Solido("Computador", null, new Vector3(0, 1.1f, 3.2f), new Vector3(0.8f, 0.6f, 0.2f), Computador);
        // The computer camera is a child of the computer, 0.5 toward negative local z, and is
        // created disabled.
        fps.computerCamera = NovaCamera("CameraComputador", computador.transform, new Vector3(0, 0, -0.5f), false);
        fps.tabletObject = Solido("Tablet", null, new Vector3(0.7f, 0.8f, 2.8f), new Vector3(0.3f, 0.05f, 0.2f), Tablet);
        // The printer and the blackboard are on layer 0, which none of the player's masks include;
        // those cover layers 8 to 14.
        var impressora = Solido("Impressora", null, new Vector3(-0.7f, 0.9f, 2.8f), new Vector3(0.3f, 0.05f, 0.3f), 0);
        fps.blackBoardObject = Solido("Lousa", null, new Vector3(-1.2f, 1.6f, 2), new Vector3(0.05f, 1.1f, 2.4f), 0);
        // The door is not stored; only the player's porta mask (layer 14) can pick it out.
        Solido("Porta", null, new Vector3(0, 1, -2), new Vector3(1, 2, 0.1f), Porta);

        // Depósito: tapete, caixa e os itens
        var tapeteDeposito = Solido("TapeteDeposito", null, new Vector3(0, 0.05f, 8), new Vector3(3, 0.1f, 2), 0, "TapDeposito");
        // A trigger collider reports overlaps instead of blocking; this mat is also tagged
        // TapDeposito.
        tapeteDeposito.GetComponent<BoxCollider>().isTrigger = true;
        var itens = Objeto("ItensDeposito", null, new Vector3(0, 0, 11));
        string[] nomes = { "Caneca", "Luminaria", "Vaso" };
        for (int i = 0; i < nomes.Length; i++)
        {
            // Local x = i - 1 spaces the items one unit apart: Caneca at world (-1, 1.6, 11),
            // Luminaria at (0, 1.6, 11) and Vaso at (1, 1.6, 11). All are on layer Objetivos with
            // tag Item.
            var item = Solido(nomes[i], itens.transform, new Vector3(i - 1, 1.6f, 0), new Vector3(0.3f, 0.3f, 0.3f), Objetivos, "Item");
            var foto = item.AddComponent<itemFotografia>();
            foto.nome = nomes[i];
            // The thumbnail is named after the item, e.g. "miniatura Caneca".
            foto.miniatura = Arte("miniatura " + nomes[i]);
        }
        var caixa = Solido("Caixa", null, new Vector3(0, 0.3f, 8), Vector3.one, Caixa, "Caixa");
        caixa.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        var box = caixa.AddComponent<boxBehaviour>();
        fps.caixaObject = caixa;
        // The box receives the player, the same carrying point as the FPS controller, and the
        // deposit mat; the cabin mat is added once it exists.
        box.player = jogador;
        box.carryingPos = carryingPos;
        box.tapeteDepo = tapeteDeposito.transform;

        // Cabine: tapete, mesa e o drone
        var tapeteCabine = Solido("TapeteCabine", null, new Vector3(6, 0.05f, 0), new Vector3(2, 0.1f, 2), 0, "TapCabine");
        tapeteCabine.GetComponent<BoxCollider>().isTrigger = true;
        box.tapeteCab = tapeteCabine.transform;
        // MesaPosition and the drone start at the same point (6, 1.1, 2.5). This transform also
        // goes to the inventory and to levelGuess as objectivePivotPosition.
        var mesaPosition = Objeto("MesaPosition", null, new Vector3(6, 1.1f, 2.5f)).transform;
        var drone = Objeto("Drone", null, new Vector3(6, 1.1f, 2.5f), typeof(droneController));
        var droneCtl = drone.GetComponent<droneController>();
        // Campo finds private fields by exact name. If a name here matches no field, GetField
        // returns null and the SetValue call throws. centerObject is the drone's own transform,
        // both speeds are 30, the Y limits are 0 to 60 and the X limits 0 to 360.
        Campo(droneCtl, "centerObject", drone.transform);
        Campo(droneCtl, "speedX", 30f);
        Campo(droneCtl, "speedY", 30f);
        Campo(droneCtl, "minY", 0f);
        Campo(droneCtl, "maxY", 60f);
        Campo(droneCtl, "minX", 0f);
        Campo(droneCtl, "maxX", 360f);
        droneCtl.player = jogador;
        // The drone camera sits 1.5 toward the drone's negative local z and starts disabled. It
        // gets a ColorGrading volume and filterControls on its own object.
        fps.droneCamera = NovaCamera("CameraDrone", drone.transform, new Vector3(0, 0, -1.5f), false);
        Volume(fps.droneCamera.gameObject);
        var filtros = fps.droneCamera.gameObject.AddComponent<filterControls>();

        // Caixa aberta: câmera, menu e o prefab do botão de item
        fps.menuCaixaCamera = NovaCamera("CameraMenuCaixa", null, Vector3.zero, false);
        // The inventory panel starts inactive and carries menuInventarioCaixa.
        fps.inventarioCaixa = Inativo(Ui("InventarioCaixa", canvas.transform, typeof(menuInventarioCaixa)));
        var inventario = fps.inventarioCaixa.GetComponent<menuInventarioCaixa>();
        inventario.fpsController = fps;
        inventario.menuCaixaCamera = fps.menuCaixaCamera;
        inventario.mesaPosition = mesaPosition;
        // MenuCaixa ends up two levels below InventarioCaixa, under a Painel that is not stored,
        // and lays its children out vertically.
        fps.menuCaixa = Ui("MenuCaixa", Ui("Painel", fps.inventarioCaixa.transform).transform, typeof(VerticalLayoutGroup));
        var botaoItem = Ui("BotaoItem", null, typeof(Image), typeof(Button));
        Texto("Nome", botaoItem.transform, "Item");
        Imagem("Fundo", botaoItem.transform, Arte("fundo"));
        Imagem("Miniatura", botaoItem.transform, null);
        // The item button prefab has the children Nome, Fundo and Miniatura; Miniatura starts with
        // no sprite.
        fps.prefabBotaoMenuCaixa = Motor.Prefab(botaoItem);

        // Menu do drone: borda, botões, filtros e referências
        fps.cameraMenu = Ui("CanvasCamera", null, typeof(Canvas), typeof(BotoesUI), typeof(CameraMenuController)).GetComponent<Canvas>();
        var botoes = fps.cameraMenu.GetComponent<BotoesUI>();
        fps.botoesUI = botoes;
        // MenuJogo is an inactive child of the separate CanvasCamera root, which also carries
        // BotoesUI and CameraMenuController.
        fps.gameMenu = Inativo(Ui("MenuJogo", fps.cameraMenu.transform));
        // The border starts with the same Sprite instance held in spriteBordaVazia.
        fps.bordaDrone = Imagem("BordaDrone", fps.gameMenu.transform, fps.spriteBordaVazia);
        ui.droneConfigBtn = Ui("BotaoConfigDrone", fps.gameMenu.transform, typeof(Button));
        ui.dronePhotoBtn = Ui("BotaoFoto", fps.gameMenu.transform, typeof(Button));
        // The next and previous reference buttons both start inactive.
        ui.proximaRef = Inativo(Ui("ProximaRef", fps.gameMenu.transform, typeof(Button)));
        ui.refAnterior = Inativo(Ui("RefAnterior", fps.gameMenu.transform, typeof(Button)));
        botoes.uicontroller = ui;
        botoes.botaoCameraConfig = Ui("BotaoCameraConfig", fps.gameMenu.transform, typeof(Button));
        botoes.menuCameraConfig = Ui("MenuCameraConfig", fps.gameMenu.transform, typeof(Animator));
        var menuCamera = fps.cameraMenu.GetComponent<CameraMenuController>();
        // Both panels are Images with no sprite, placed under MenuCameraConfig, which carries the
        // Animator.
        menuCamera.menuFiltros = Imagem("MenuFiltros", botoes.menuCameraConfig.transform, null).GetComponent<Image>();
        menuCamera.menuRef = Imagem("MenuReferencias", botoes.menuCameraConfig.transform, null).GetComponent<Image>();
        // The three sliders (0 to 200, at 100) live under MenuFiltros. The same instances go to
        // filterControls here and to levelGuess below, so both read one set of values.
        Slider r = NovoSlider("SliderR", menuCamera.menuFiltros.transform), g = NovoSlider("SliderG", menuCamera.menuFiltros.transform), b = NovoSlider("SliderB", menuCamera.menuFiltros.transform);
        Campo(filtros, "sliderR", r);
        Campo(filtros, "sliderG", g);
        Campo(filtros, "sliderB", b);
        botoes.cameraDrone = fps.droneCamera;
        // A chained assignment: cameraPadrao and cameraLousa are one Camera at (0, 5, 0), created
        // disabled.
        botoes.cameraPadrao = botoes.cameraLousa = NovaCamera("CameraPadrao", null, new Vector3(0, 5, 0), false);
        // The "no reference" text is a child of that camera's transform and starts inactive.
        fps.textoSemRef = Inativo(Texto("TextoSemRef", botoes.cameraPadrao.transform, "Nenhuma referência na lousa"));

        // A validação das fotos
        var guess = new GameObject("LevelGuess", typeof(levelGuess)).GetComponent<levelGuess>();
        fps.levelGuess = guess;
        guess.fpsController = fps;
        // 1 << Objetivos is 1 << 12 = 4096, the layer of the deposit items.
        guess.objective = 1 << Objetivos;
        // dronePivotPosition is the drone root, dronePosition its camera, and
        // objectivePivotPosition the mesa point shared with the inventory.
        Campo(guess, "dronePivotPosition", drone.transform);
        Campo(guess, "dronePosition", fps.droneCamera.transform);
        Campo(guess, "objectivePivotPosition", mesaPosition);
        Campo(guess, "sliderR", r);
        Campo(guess, "sliderG", g);
        Campo(guess, "sliderB", b);
        // The AudioSource is added to the GameController object and stored in the private field
        // right.
        Campo(guess, "right", controle.AddComponent<AudioSource>());

        // Prefab da câmera de teste: filho 0 com Renderer, filho 0/0 com volume e câmera
        var camTeste = new GameObject("CamTeste");
        var modelo = Objeto("Modelo", camTeste.transform, Vector3.zero, typeof(MeshRenderer));
        // The photo camera sits 1.5 toward Modelo's negative local z and gets its own ColorGrading
        // volume.
        var camFoto = Objeto("CameraFoto", modelo.transform, new Vector3(0, 0, -1.5f), typeof(Camera));
        Volume(camFoto);
        Motor.Prefab(camTeste);

        // Prefab da polaroid: filho 0 com a imagem em 0/0, filho 1 a câmera de referência, filho 2 a marca de concluída
        var polaroid = Solido("Polaroid", null, Vector3.zero, new Vector3(0.2f, 0.25f, 0.05f), Foto);
        // The polaroid's Rigidbody has gravity turned off.
        polaroid.AddComponent<Rigidbody>().useGravity = false;
        polaroid.AddComponent<photoObject>();
        Objeto("Imagem", Objeto("Moldura", polaroid.transform, Vector3.zero).transform, Vector3.zero, typeof(MeshRenderer));
        // The reference camera sits 1 unit toward the polaroid's negative local z and starts
        // inactive together with its AudioListener.
        Inativo(Objeto("CameraReferencia", polaroid.transform, new Vector3(0, 0, -1), typeof(Camera), typeof(AudioListener)));
        Inativo(Objeto("Concluida", polaroid.transform, Vector3.zero, typeof(MeshRenderer)));
        Motor.Prefab(polaroid);

        // Prefab do e-mail
        var email = Ui("Email", null, typeof(MensagenEmail));
        var mensagem = email.GetComponent<MensagenEmail>();
        mensagem.emailAberto = Arte("emailAberto");
        // Title and content start with empty text. The envelope shows the emailFechado sprite,
        // while the emailAberto sprite is held on the component.
        mensagem.titulo = Texto("Titulo", email.transform, "");
        mensagem.conteudoEmail = Ui("ConteudoEmail", email.transform);
        Imagem("Envelope", mensagem.conteudoEmail.transform, Arte("emailFechado"));
        mensagem.conteudo = Texto("Conteudo", mensagem.conteudoEmail.transform, "");
        // The footer with the "Imprimir anexo" button starts hidden.
        mensagem.rodaPe = Inativo(Ui("RodaPe", email.transform));
        mensagem.botaoAnexo = Ui("BotaoAnexo", mensagem.rodaPe.transform, typeof(Image), typeof(Button));
        Texto("Texto", mensagem.botaoAnexo.transform, "Imprimir anexo");
        // The email keeps references to the polaroid and CamTeste objects built above.
        mensagem.polaroidPrefab = polaroid;
        mensagem.camTeste = camTeste;
        Motor.Prefab(email);

        // A tela do computador
        var tela = Ui("TelaPc", canvas.transform, typeof(VerticalLayoutGroup), typeof(TestePc));
        var pc = tela.GetComponent<TestePc>();
        // emailPrefab is the same email object that was passed to Motor.Prefab.
        pc.emailPrefab = email;
        pc.impresora = impressora;
        pc.cameraDrone = fps.droneCamera.gameObject;
        pc.gameController = fps;
        pc.levelGuess = guess;
        // PosicaoObjeto is at (50, 1, 50), well away from the office near the origin, the deposit
        // around z 8 to 11 and the cabin at x 6.
        pc.posicaoObjeto = Objeto("PosicaoObjeto", null, new Vector3(50, 1, 50)).transform;
        // This is the parent of the three deposit items.
        pc.itemsDeposito = itens.transform;
    }

    /// <summary>
    /// Builds a test scene: a camera holder at y 0.5 with the camera scripts, plus three cubes on
    /// layer Objetos that carry trigger connection points.
    /// </summary>
    public static void Teste()
    {
        var suporte = Objeto("SuporteCamera", null, new Vector3(0, 0.5f, 0));
        var camera = Objeto("Main Camera", suporte.transform, Vector3.zero, typeof(Camera), typeof(MouseCamera), typeof(screenshot), typeof(TST_objectHolder3d));
        camera.tag = "MainCamera";
        var segurador = camera.GetComponent<TST_objectHolder3d>();
        // 1 << Objetos is 65536. The cast makes Campo receive a boxed LayerMask, because
        // FieldInfo.SetValue applies no user-defined implicit conversion and a boxed int would not
        // fit a LayerMask field.
        Campo(segurador, "objects", (LayerMask)(1 << Objetos));
        Campo(segurador, "objectGroupTag", "GrupoDeObjetos");

        // Peças com pontos de conexão que saem das laterais
        void Peca(string nome, Vector3 pos, params float[] conexoes)
        {
            // Each piece is a unit cube on layer Objetos with a Rigidbody and
            // TST_ObjetoInteragivel.
            var peca = Solido(nome, null, pos, Vector3.one, Objetos);
            peca.AddComponent<Rigidbody>();
            peca.AddComponent<TST_ObjetoInteragivel>();
            foreach (float x in conexoes)
            {
                // Each connection is a 0.3 trigger cube at a local x offset. Centered at ±0.6 it
                // spans 0.45 to 0.75 from the piece's center, past the cube's half width of 0.5.
                var c = Solido("Conexao", peca.transform, new Vector3(x, 0, 0), new Vector3(0.3f, 0.3f, 0.3f), Objetos);
                c.GetComponent<BoxCollider>().isTrigger = true;
                c.AddComponent<Connection>();
            }
        }
        // Connection points at world x: PecaA 0.6; PecaB 1.4 and 2.6; PecaC 3.2, at z 2.2 instead
        // of 3.
        Peca("PecaA", new Vector3(0, 0.5f, 3), 0.6f);
        Peca("PecaB", new Vector3(2, 0.5f, 3), -0.6f, 0.6f);
        Peca("PecaC", new Vector3(3.8f, 0.5f, 2.2f), -0.6f);
    }
}
