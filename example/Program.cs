// O anfitrião: abre as cenas e joga pela entrada, imprimindo o que o jogo fez.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static void Dizer(string texto) => Console.WriteLine(texto);

    public static void Main(string[] args)
    {
        // The folder is deleted first so every run starts with no saves.
        string pasta = Path.Combine(Path.GetTempPath(), "estudio-drone");
        if (Directory.Exists(pasta)) Directory.Delete(pasta, true);
        if (args.Length > 0 && args[0] == "Teste") Teste(pasta);
        else Jogo(pasta);
    }

    static void ImprimirFases(MainMenuController menu)
    {
        foreach (Transform b in menu.seletorDeFases.transform)
        {
            string Texto(int i) => b.GetChild(i).GetComponent<TMP_Text>().text;
            // Children 2 to 4 are the stars, and a star counts only when its sprite is
            // estrelaAtiva. Child 5 is the completed mark and child 6 is the lock.
            int estrelas = Enumerable.Range(2, 3).Count(i => b.GetChild(i).GetComponent<Image>().sprite == menu.estrelaAtiva);
            Dizer($"  {Texto(0)} | {Texto(1)} | estrelas: {estrelas} | concluída: {b.GetChild(5).gameObject.activeSelf} | bloqueada: {b.GetChild(6).gameObject.activeSelf} | clicável: {b.GetComponent<Button>().interactable}");
        }
    }

    static void Jogo(string pasta)
    {
        Jogar.Abrir("Menu Principal", pasta);
        var menu = Jogar.Achar<MainMenuController>();
        menu.AbrirSelecaoDeFases();
        Motor.Quadro();
        Dizer($"Menu: slot 1 em {Path.Combine(pasta, "saves", "slot_1.json")}");
        ImprimirFases(menu);
        // This click is ignored if the first phase is locked.
        Jogar.Clicar(menu.seletorDeFases.transform.GetChild(0).GetComponent<Button>());
        Motor.Quadros(2);
        Dizer($"Cena: {Motor.CenaAtual}");

        // O computador
        var fps = Jogar.Achar<FPSController>();
        var pc = Jogar.Achar<TestePc>();
        Jogar.Sentar(fps);
        Dizer($"Sentado: {fps.isSitting}");
        Jogar.OlharPara(fps, GameObject.Find("Computador").transform.position);
        Jogar.Tecla(KeyCode.F);
        Dizer($"Câmera do computador: {fps.computerCamera.enabled}; e-mails:");
        MensagenEmail comAnexo = null;
        // If several e-mails have an attachment, the last one wins. If none has one, comAnexo
        // stays null and the next call throws.
        foreach (Transform t in pc.transform)
        {
            var m = t.GetComponent<MensagenEmail>();
            Dizer($"  {m.titulo.GetComponent<TMP_Text>().text}: {m.conteudo.GetComponent<TMP_Text>().text}");
            if (m.email.temAnexo) comAnexo = m;
        }
        // AlternarEmail toggles, so the second call further down collapses the message again.
        comAnexo.AlternarEmail();
        Motor.Quadro();
        Dizer($"Aberto: {comAnexo.conteudo.GetComponent<TMP_Text>().text} (lido: {comAnexo.email.lido}, anexo: {comAnexo.rodaPe.activeSelf})");
        comAnexo.ImprimirReferencias();
        var foto = comAnexo.foto.GetComponent<photoObject>();
        Renderer imagem = Jogar.EsperarReferencia(foto);
        string arquivo = Path.Combine(pasta, "Resources/Imagens/ImagemCapturada_" + foto.id + ".png");
        Dizer($"Referência impressa: {arquivo} (existe: {File.Exists(arquivo)}, textura {imagem.material.mainTexture?.width}x{imagem.material.mainTexture?.height})");
        Dizer($"  objetivo: R {foto.objectiveR} G {foto.objectiveG} B {foto.objectiveB}, ângulo {foto.objectiveRot.eulerAngles}; botão: {comAnexo.botaoAnexo.transform.GetChild(0).GetComponent<TMP_Text>().text}");
        comAnexo.AlternarEmail();
        Dizer($"Contraído: {comAnexo.conteudo.GetComponent<TMP_Text>().text}");
        Jogar.Tecla(KeyCode.F);
        Dizer($"Saiu do computador: {fps.playerCamera.enabled}");

        // O asset de e-mails
        var asset = ScriptableObject.CreateInstance<Emails>();
        // The asset is built straight from the phase's JSON, so the print compares its flag with
        // the saved copy in PersistentVars.
        asset.emails = JsonUtility.FromJson<MensagemList>(Resources.Load<TextAsset>("Emails_por_fase/emails_fase_1").text).mensagens;
        asset.MarcarComoLido("f1e1");
        Dizer($"Emails.MarcarComoLido: asset {asset.emails[0].lido}, salvo {PersistentVars.instance.GetEmails().First(e => e.id == "f1e1").lido}");

        // A lousa
        Jogar.OlharPara(fps, foto.transform.position);
        // F only places the photo while seated, within 2 units, and when it is not already on the
        // board.
        Jogar.Tecla(KeyCode.F);
        Dizer($"Foto na lousa: {foto.blackborded} em {foto.transform.position}, fotos: {fps.botoesUI.fotos.Count}");
        Jogar.Tecla(KeyCode.E);
        Dizer($"Levantou: {!fps.isSitting}");

        // O depósito: o item e a caixa
        var item = pc.itemsDeposito.Cast<Transform>().First(t => t.GetComponent<itemFotografia>().nome == foto.tagObjeto);
        Jogar.PegarItem(fps, item);
        Dizer($"Andou até o depósito: {fps.transform.position}");
        Dizer($"Na caixa: {string.Join(", ", fps.boxInventory.Select(o => o.name))}; som: {fps.sController.somPlayer.clip.name}; item visível: {item.gameObject.activeSelf}; caixa em: {fps.caixaObject.GetComponent<boxBehaviour>().onde}");
        var caixa = fps.caixaObject.GetComponent<boxBehaviour>();
        Jogar.LevarCaixa(fps, caixa.tapeteCab);
        Dizer($"Onde: {fps.onde}; caixa solta: {!caixa.carrying} em {caixa.transform.position}");
        var inventario = Jogar.AbrirCaixa(fps);
        Dizer($"Caixa aberta: {fps.isSeeingBoxInventory}");
        // The first button in menuCaixa is the entry created when the item was picked up.
        Jogar.Clicar(fps.menuCaixa.transform.GetChild(0).GetComponent<Button>());
        Dizer($"Na mesa: {inventario.objExibido.tag} em {inventario.objExibido.transform.position}");
        inventario.DesativarInventarioCaixa();
        Motor.Quadro();

        // O tablet e o drone
        Jogar.Sentar(fps);
        // The tablet can only be taken while seated and not already holding it.
        Jogar.PegarTablet(fps);
        Dizer($"Tablet na mão: {fps.isHoldingTablet}; câmera do drone: {fps.droneCamera.enabled}; borda: {fps.bordaDrone.GetComponent<Image>().sprite.name}");
        var pivo = GameObject.Find("Drone").transform;
        Jogar.GuiarDrone(pivo, foto.objectiveRot.eulerAngles);
        Motor.Quadro();
        Dizer($"Drone em {pivo.eulerAngles}; borda: {fps.bordaDrone.GetComponent<Image>().sprite.name}");
        var botoes = fps.botoesUI;
        botoes.AtivarMenuCameraConfig();
        Dizer($"Animação do menu da câmera: {botoes.menuCameraConfig.GetComponent<Animator>().GetBool("Ativando")}");
        botoes.DesativarMenuCameraConfig();
        var menuCamera = botoes.GetComponent<CameraMenuController>();
        menuCamera.MudarEstado(1);
        Motor.Quadro();
        Dizer($"Menu da câmera: {botoes.menuCameraConfig.activeSelf}; filtros: {menuCamera.menuFiltros.enabled}");
        // The sliders get the objective's exact color values so the shot can score on color.
        GameObject.Find("SliderR").GetComponent<Slider>().value = foto.objectiveR;
        GameObject.Find("SliderG").GetComponent<Slider>().value = foto.objectiveG;
        GameObject.Find("SliderB").GetComponent<Slider>().value = foto.objectiveB;
        Motor.Quadro();
        botoes.VerReferencia();
        menuCamera.MudarEstado(2);
        Motor.Quadro();
        Dizer($"Referência: {botoes.cameraLousa.name} da {botoes.cameraLousa.transform.parent.name}; drone: {botoes.cameraDrone.enabled}; painel de referências: {menuCamera.menuRef.enabled}");
        botoes.VerDrone();
        Motor.Quadro();
        fps.levelGuess.TirarFoto();
        Motor.Quadro();
        Dizer($"Foto tirada: {fps.levelGuess.pontosAcumulados} pontos; concluída: {foto.completed}; fase pode acabar: {fps.faseEnd}");
        Jogar.Tecla(KeyCode.F);
        Jogar.Tecla(KeyCode.E);

        // Pausa e a porta
        Jogar.Tecla(KeyCode.Escape);
        // A second Escape unpauses before walking. With timeScale 0, deltaTime is 0 and the player
        // would not move.
        Dizer($"Pausado: {Time.timeScale == 0}");
        Jogar.Tecla(KeyCode.Escape);
        var porta = GameObject.Find("Porta").transform;
        // The door only reacts after faseEnd is set, and only within its 2-unit raycast.
        Jogar.AndarAte(fps, porta.position + new Vector3(0, 0, 1.5f));
        Jogar.OlharPara(fps, porta.position + new Vector3(0, 0.6f, 0));
        Jogar.Tecla(KeyCode.E);
        Motor.Quadros(2);
        Dizer($"Cena: {Motor.CenaAtual}");
        // The scene load replaced the menu, so it is looked up again.
        menu = Jogar.Achar<MainMenuController>();
        menu.AbrirSelecaoDeFases();
        Motor.Quadro();
        ImprimirFases(menu);
        menu.Sair();
        Dizer($"Sair: {Motor.SaidaPedida}");
    }

    static void Teste(string pasta)
    {
        // Teste points dataPath at the temp folder and creates it before the scene loads.
        Application.dataPath = pasta;
        Directory.CreateDirectory(pasta);
        Jogar.Abrir("Teste", pasta);
        Dizer($"Cena: {Motor.CenaAtual}; tela salva em {Path.Combine(pasta, "cameracapture.png")} (existe: {File.Exists(Path.Combine(pasta, "cameracapture.png"))}); cursor: {Cursor.lockState}");
        Transform camera = Camera.main.transform, a = GameObject.Find("PecaA").transform, b = GameObject.Find("PecaB").transform;

        // Olhar em volta
        Jogar.Mouse(0, 20);
        Dizer($"Mouse para cima: câmera {camera.eulerAngles}");
        Jogar.Mouse(0, -20);
        Jogar.Mouse(6, 0);
        Dizer($"Mouse para a direita: câmera {camera.eulerAngles}");
        Jogar.Mouse(-6, 0);

        // Segurar a peça A e levá-la até a B
        Motor.ApertarMouse(0);
        Motor.Quadro();
        Jogar.Mouse(6, 0);
        Motor.Quadros(2);
        Dizer($"Segurando a PecaA: velocidade {a.GetComponent<Rigidbody>().velocity}, em {a.position}");
        for (int i = 0; i < 200 && a.parent == null; i++) Motor.Quadro();
        Motor.SoltarMouse(0);
        Motor.Quadros(2);
        Dizer($"Juntou: {a.parent?.name} ({a.parent?.tag}) com {string.Join(", ", a.parent.Cast<Transform>().Select(t => t.name))}");

        // Separar com o botão direito
        Transform grupo = a.parent;
        // grupo was captured before the right click. Unity's comparison reports a destroyed object
        // as null.
        Jogar.Clique(1);
        Dizer($"Separou: PecaA em {a.parent?.name ?? "nada"}, PecaB em {b.parent?.name ?? "nada"}, grupo existe: {grupo != null}; conexões da A ativas: {a.GetChild(0).gameObject.activeSelf}");
        Motor.Quadros(110);
        Dizer($"Depois de 2 s: conexões da A ativas: {a.GetChild(0).gameObject.activeSelf}");
    }
}
