using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class DroneTestes : Base
{
    static Transform Pivo => GameObject.Find("Drone").transform;

    static Slider[] Sliders(FPSController fps) =>
        fps.botoesUI.GetComponent<CameraMenuController>().menuFiltros.transform.Cast<Transform>().Select(t => t.GetComponent<Slider>()).ToArray();

    // Guia o drone até o ângulo da referência, acerta os filtros (G desviado) e tira a foto;
    // devolve os pontos esperados pela distância dos ângulos
    static int TirarFoto(FPSController fps, photoObject foto, int desvioG = 0)
    {
        // Expected points per axis are (10 - |angle error|) * 100, rounded to the nearest whole
        // number rather than truncated.
        Jogar.GuiarDrone(Pivo, foto.objectiveRot.eulerAngles);
        Vector3 e = Pivo.eulerAngles, o = foto.objectiveRot.eulerAngles;
        Slider[] s = Sliders(fps);
        s[0].value = foto.objectiveR;
        s[1].value = foto.objectiveG + desvioG;
        // Blue is always 10 under its target, a gap the rules test still accepts.
        s[2].value = foto.objectiveB - 10;
        Motor.Quadro();
        fps.levelGuess.TirarFoto();
        Motor.Quadro();
        // For example, errors of 0.3 in x and 0.2 in y give 970 + 980 = 1950.
        return Convert.ToInt32((10 - Math.Abs(e.x - o.x)) * 100 + (10 - Math.Abs(e.y - o.y)) * 100);
    }

    [Fact]
    public void EixosGiramODroneSoComOTabletEDentroDosLimites()
    {
        var fps = EntrarNaFase();
        Motor.Eixo("Vertical", 1);
        Motor.Quadros(10);
        // Without the tablet the axis must not turn the drone. The formatted vectors are compared
        // rather than exact floats.
        Assert.Equal(Vector3.zero.ToString(), Pivo.eulerAngles.ToString());
        Motor.Eixo("Vertical", 0);
        Jogar.Sentar(fps);
        Jogar.PegarTablet(fps);
        Motor.Eixo("Vertical", 1);
        Motor.Quadros(10);
        // Ten frames at full axis turn 6 degrees. After 210 frames that would be 126, so reading
        // 60 shows the pitch is clamped there.
        Assert.Equal(6f, Pivo.eulerAngles.x, 2);
        Motor.Quadros(200);
        Assert.Equal(60f, Pivo.eulerAngles.x, 2);
        Motor.Eixo("Vertical", 0);
        Motor.Eixo("Horizontal", -1);
        Motor.Quadros(10);
        // A negative horizontal axis raises the yaw by 6 degrees in ten frames.
        Assert.Equal(6f, Pivo.eulerAngles.y, 2);
    }

    [Fact]
    public void SlidersChegamAoColorGrading()
    {
        var fps = EntrarNaFase();
        fps.droneCamera.GetComponent<PostProcessVolume>().profile.TryGetSettings(out ColorGrading cor);
        Slider[] s = Sliders(fps);
        s[0].value = 80;
        s[1].value = 110;
        s[2].value = 95;
        Motor.Quadro();
        Assert.Equal(new[] { 80f, 110f, 95f }, new[] { cor.mixerRedOutRedIn.value, cor.mixerGreenOutGreenIn.value, cor.mixerBlueOutBlueIn.value });
    }

    [Fact]
    public void MenuDaCameraEReferencias()
    {
        var fps = EntrarNaFase();
        BotoesUI b = fps.botoesUI;
        uiController ui = b.uicontroller;
        var pc = Jogar.Achar<TestePc>();
        Jogar.Sentar(fps);
        Jogar.PegarTablet(fps);
        b.VerReferencia();
        // With nothing pinned yet, the board view uses the default camera.
        Assert.Same(b.cameraPadrao, b.cameraLousa);
        Assert.True(b.cameraPadrao.enabled && b.cameraPadrao.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(b.cameraDrone.enabled || ui.dronePhotoBtn.activeSelf);
        b.VerDrone();
        Assert.True(b.cameraDrone.enabled && ui.dronePhotoBtn.activeSelf);
        Assert.False(b.cameraPadrao.transform.GetChild(0).gameObject.activeSelf);
        // F puts the tablet down so the player can look at the printer.
        Jogar.Tecla(KeyCode.F);

        photoObject f1 = Imprimir(pc), f2 = Imprimir(pc);
        // Each F press while looking at the printer must add exactly one photo to b.fotos.
        for (int i = 0; i < 2; i++)
        {
            Jogar.OlharPara(fps, pc.impresora.transform.position);
            Jogar.Tecla(KeyCode.F);
        }
        Assert.Equal(2, b.fotos.Count);
        Jogar.PegarTablet(fps);
        Camera Ref(int i) => b.fotos[i].transform.GetChild(1).GetComponent<Camera>();
        b.VerReferencia();
        Assert.Same(Ref(0), b.cameraLousa);
        Assert.True(Ref(0).enabled && Ref(0).gameObject.activeSelf && ui.proximaRef.activeSelf && ui.refAnterior.activeSelf);
        Assert.False(b.cameraDrone.enabled);
        // Next reference wraps from the last photo back to the first, and previous from the first
        // goes to the last. Only the camera object of the shown reference stays active.
        foreach (var (passo, esperada) in new (Action, int)[] { (b.ProximaReferencia, 1), (b.ProximaReferencia, 0), (b.ReferenciaAnterior, 1) })
        {
            passo();
            Assert.Same(Ref(esperada), b.cameraLousa);
            Assert.True(Ref(esperada).gameObject.activeSelf);
            Assert.False(Ref(1 - esperada).gameObject.activeSelf);
        }
        b.VerDrone();
        Assert.True(b.cameraDrone.enabled);
        Assert.False(b.cameraLousa.enabled);

        Animator animacao = b.menuCameraConfig.GetComponent<Animator>();
        b.AtivarMenuCameraConfig();
        Assert.True(animacao.GetBool("Ativando"));
        Assert.False(b.botaoCameraConfig.activeSelf);
        b.DesativarMenuCameraConfig();
        Assert.False(animacao.GetBool("Ativando"));
        // Closing the menu only clears the animator flag. menuIsActive stays true.
        Assert.True(b.menuIsActive);
        b.ToggleMenuCameraConfig();
        Assert.False(b.menuCameraConfig.activeSelf);
        b.ToggleMenuCameraConfig();
        Assert.True(b.menuCameraConfig.activeSelf);
        var menu = b.GetComponent<CameraMenuController>();
        // State 1 shows only the filters, state 2 only the references, and state 0 neither.
        foreach (var (estado, referencias, filtros) in new[] { (1, false, true), (2, true, false), (0, false, false) })
        {
            menu.MudarEstado(estado);
            Motor.Quadro();
            Assert.Equal((referencias, filtros), (menu.menuRef.enabled, menu.menuFiltros.enabled));
        }
    }

    [Fact]
    public void TirarFotoPontuaUmaVezEEncerraAFase()
    {
        var fps = EntrarNaFase();
        photoObject foto = ReferenciaEItemNaMesa(fps);
        Assert.False(fps.faseEnd);
        int distancia = TirarFoto(fps, foto, 20);
        // The score is a fixed 7500, plus the angle points, plus 2000 for colours. Green 20 off
        // target still earns the full 2000.
        Assert.Equal(7500 + distancia + 2000, fps.levelGuess.pontosAcumulados);
        Assert.True(foto.completed && fps.faseEnd);
        Assert.True(foto.transform.GetChild(2).gameObject.activeSelf);
        // A second shot after completion adds nothing.
        fps.levelGuess.TirarFoto();
        Assert.Equal(7500 + distancia + 2000, fps.levelGuess.pontosAcumulados);
    }

    [Fact]
    public void PortaSalvaAFaseEOMenuMostra()
    {
        var fps = EntrarNaFase();
        photoObject foto = ReferenciaEItemNaMesa(fps);
        TirarFoto(fps, foto);
        int pontos = fps.levelGuess.pontosAcumulados;
        // F puts the tablet away, then E stands the player up from the chair.
        Jogar.Tecla(KeyCode.F);
        Jogar.Tecla(KeyCode.E);
        Transform porta = GameObject.Find("Porta").transform;
        Jogar.AndarAte(fps, porta.position + new Vector3(0, 0, 1.5f));
        Jogar.OlharPara(fps, porta.position + new Vector3(0, 0.6f, 0));
        Assert.True(fps.gameController.GetComponent<uiController>().dicasPorta.activeSelf);
        Jogar.Tecla(KeyCode.E);
        Assert.Equal("Menu Principal", Motor.CenaAtual);
        SaveSlot save = JsonUtility.FromJson<SaveSlot>(File.ReadAllText(Slot));
        Fases f1 = save.fases[0], f2 = save.fases[1];
        Assert.True(f1.Concluida);
        // The maximum score is 11000, and a completed phase here earns 3 stars.
        Assert.Equal((pontos, 11000, 3), (f1.Pontos, f1.PontuacaoMaxima, f1.Estrelas));
        Assert.True(f2.Desbloqueada);
        Assert.Equal("", f2.MotivoBloqueio);
        Assert.True(save.emails.First(m => m.id == "f1e2").anexoColetado);

        var menu = Jogar.Achar<MainMenuController>();
        menu.AbrirSelecaoDeFases();
        Motor.Quadro();
        Transform b1 = menu.seletorDeFases.transform.GetChild(0), b2 = menu.seletorDeFases.transform.GetChild(1);
        Assert.Equal("Pontuação: " + pontos, b1.GetChild(1).GetComponent<TMP_Text>().text);
        // Children 2 to 4 of a phase button are its star images. Child 6 is active only while the
        // phase is locked.
        Assert.All(Enumerable.Range(2, 3), i => Assert.Equal(menu.estrelaAtiva, b1.GetChild(i).GetComponent<Image>().sprite));
        Assert.True(b1.GetChild(5).gameObject.activeSelf);
        Assert.True(b2.GetComponent<Button>().interactable);
        Assert.False(b2.GetChild(6).gameObject.activeSelf);
    }

    [Fact]
    public void Regras_PosicaoCoresEValidacaoCompleta()
    {
        EntrarNaFase();
        photoObject foto = Imprimir(Jogar.Achar<TestePc>());
        foto.objectiveRot = Quaternion.Euler(20, 100, 0);
        Transform drone = new GameObject("Drone de teste").transform;
        var alvo = new GameObject("Alvo") { tag = "Caneca" };
        var errado = new GameObject("Errado") { tag = "Vaso" };
        // Bands by error: 0.5 degrees gives 3, 3 to 4 gives 2, 15 gives 1, and 25 gives 0. For
        // example, (3, 4) scores 700 + 600 = 1300.
        foreach (var (dx, dy, faixa) in new[] { (0.5f, -0.5f, 3), (3f, 4f, 2), (15f, -10f, 1), (25f, 0f, 0) })
        {
            drone.rotation = Quaternion.Euler(20 + dx, 100 + dy, 0);
            Assert.Equal(faixa, foto.ValidatePosition(drone, alvo, out int pontos));
            // A 25 degree error adds nothing on that axis, because each term has a floor of 0.
            float esperados = Math.Max(0, 10 - Math.Abs(dx)) * 100 + Math.Max(0, 10 - Math.Abs(dy)) * 100;
            // One point of slack covers float error from the quaternion round trip.
            Assert.InRange(pontos, esperados - 1, esperados + 1);
        }
        int r = foto.objectiveR, g = foto.objectiveG, b = foto.objectiveB, br = foto.objectiveBrilho, sa = foto.objectiveSaturacao, tr = foto.objectiveTransparencia;
        // A diferença dá a volta em 360 graus
        foto.objectiveRot = Quaternion.Euler(20, 358, 0);
        drone.rotation = Quaternion.Euler(20, 1, 0);
        // 358 and 1 are 3 degrees apart across the wrap, so the score is 700 + 1000 = 1700.
        Assert.Equal(2, foto.ValidatePosition(drone, alvo, out int volta));
        Assert.InRange(volta, 1699, 1701);
        // A passing Validate marks the photo completed. A completed photo answers -1, so the flag
        // is cleared before the next checks.
        Assert.True(foto.Validate(drone, alvo, r, g, b, br, sa, tr));
        foto.completed = false;
        foto.objectiveRot = Quaternion.Euler(20, 100, 0);
        drone.rotation = foto.objectiveRot;
        // The wrong tag gives band 0 and no points, even at the exact angle.
        Assert.Equal(0, foto.ValidatePosition(drone, errado, out int nada));
        Assert.Equal(0, nada);

        // Transparency 11 off fails. Then an 11 degree pitch error fails, and a wrong object fails
        // even at 9 degrees. Red +10 with green -10 still passes.
        Assert.False(foto.Validate(drone, alvo, r, g, b, br, sa, tr + 11));
        drone.rotation = Quaternion.Euler(31, 100, 0);
        Assert.False(foto.Validate(drone, alvo, r, g, b, br, sa, tr));
        drone.rotation = Quaternion.Euler(29, 109, 0);
        Assert.False(foto.Validate(drone, errado, r, g, b, br, sa, tr));
        Assert.True(foto.Validate(drone, alvo, r + 10, g - 10, b, br, sa, tr));

        foto.completed = false;
        // Green 11 over and blue 10 under are still accepted for 2000 points.
        Assert.True(foto.ValidateColors(r, g + 11, b - 10, out int cores));
        Assert.Equal(2000, cores);
        Assert.True(foto.completed);
        // A photo already completed still validates, but scores 0.
        Assert.True(foto.ValidateColors(r, g, b, out cores));
        Assert.Equal(0, cores);
        Assert.Equal(-1, foto.ValidatePosition(drone, alvo, out _));
    }

    [Fact]
    public void Regras_EstrelasEMelhorPontuacao()
    {
        var fps = EntrarNaFase();
        levelGuess nivel = fps.levelGuess;
        // Stars start just above 30%, 50% and 70% of 11000 (3300, 5500 and 7700). A lower later
        // score keeps the best points and stars.
        foreach (var (pontos, estrelas, guardados) in new[] { (3300, 0, 3300), (3301, 1, 3301), (5501, 2, 5501), (7701, 3, 7701), (1000, 3, 7701) })
        {
            nivel.pontosAcumulados = pontos;
            nivel.FinalizarFase();
            Fases fase = JsonUtility.FromJson<SaveSlot>(File.ReadAllText(Slot)).fases[0];
            Assert.Equal((guardados, estrelas, 11000), (fase.Pontos, fase.Estrelas, fase.PontuacaoMaxima));
        }
    }
}
