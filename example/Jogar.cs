// O que o jogador faz: teclas, cliques, mouse e eixos, quadro a quadro.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Jogar
{
    // Começa do zero, com a pasta de dados dada, e abre a cena
    public static void Abrir(string cena, string pasta)
    {
        // Motor is reset and the data folder is set before the scene loads, so anything the scene
        // reads while loading uses the given folder.
        Motor.Reiniciar();
        Cenas.Registrar();
        Application.persistentDataPath = pasta;
        SceneManager.LoadScene(cena);
        Motor.Quadros(2);
    }

    public static T Achar<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    // Um clique só chega a um botão ativo e clicável
    public static void Clicar(Button botao)
    {
        // A click on a hidden or non-interactable button is dropped, but a frame still runs either
        // way.
        if (botao.interactable && botao.gameObject.activeInHierarchy) botao.onClick.Invoke();
        Motor.Quadro();
    }

    // A tecla num quadro e mais um quadro para o jogo assentar
    public static void Tecla(KeyCode tecla)
    {
        Motor.Pressionar(tecla);
        Motor.Quadros(2);
    }

    public static void Clique(int botao = 0)
    {
        // Press and release happen in separate frames, so GetMouseButtonDown fires exactly once.
        Motor.ApertarMouse(botao);
        Motor.Quadro();
        Motor.SoltarMouse(botao);
        Motor.Quadro();
    }

    // Move o mouse durante um quadro
    public static void Mouse(float x, float y)
    {
        // The axes are held for one frame and then zeroed, so the turn is applied once and later
        // frames do not keep rotating.
        Motor.Eixo("Mouse X", x);
        Motor.Eixo("Mouse Y", y);
        Motor.Quadro();
        Motor.Eixo("Mouse X", 0);
        Motor.Eixo("Mouse Y", 0);
    }

    // Move o mouse num quadro para que a mira fique no alvo
    public static void OlharPara(FPSController fps, Vector3 alvo)
    {
        // The mouse values invert FPSController's look step: yaw adds Mouse X times lookSpeed, and
        // pitch subtracts Mouse Y times lookSpeed. With lookSpeed 2, a 30° turn sends Mouse X 15.
        // DeltaAngle keeps the turn within -180 to 180. Pitch is clamped to plus or minus
        // lookXLimit, so steeper targets are not reached.
        Vector3 d = alvo - fps.playerCamera.transform.position;
        float yaw = MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg;
        float pitch = MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
        float giro = Mathf.DeltaAngle(fps.transform.eulerAngles.y, yaw);
        Mouse(giro / fps.lookSpeed, -(pitch - fps.rotationX) / fps.lookSpeed);
    }

    // Vira para o destino e anda com o eixo Vertical até chegar
    public static void AndarAte(FPSController fps, Vector3 destino)
    {
        // The target is taken at camera height, so the gaze ends up level while walking.
        OlharPara(fps, new Vector3(destino.x, fps.playerCamera.transform.position.y, destino.z));
        for (int i = 0; i < 2000; i++)
        {
            Vector3 d = destino - fps.transform.position;
            float falta = MathF.Sqrt(d.x * d.x + d.z * d.z);
            if (falta < 0.01f) break;
            // The axis is scaled so the last step does not overshoot. At walkingSpeed 7.5 and
            // deltaTime 0.02, a full step is 0.15; with 0.06 left, the axis is 0.4. The player
            // only moves forward, so the earlier OlharPara must face the destination.
            Motor.Eixo("Vertical", Math.Min(1f, falta / (fps.walkingSpeed * Time.deltaTime)));
            Motor.Quadro();
        }
        Motor.Eixo("Vertical", 0);
        Motor.Quadro();
    }

    // A imagem da polaroid é gravada numa tarefa: roda quadros até ela aparecer (no máximo 30 s)
    public static Renderer EsperarReferencia(photoObject foto)
    {
        Renderer imagem = foto.transform.GetChild(0).GetChild(0).GetComponent<Renderer>();
        // The limit uses wall-clock time, not game time, and the renderer is returned even if its
        // texture is still null.
        DateTime limite = DateTime.Now.AddSeconds(30);
        while (imagem.material.mainTexture == null && DateTime.Now < limite) Motor.Quadro();
        return imagem;
    }

    public static void Sentar(FPSController fps)
    {
        Vector3 cadeira = fps.cadeiraObject.transform.position;
        // Stopping 1.5 units from the chair keeps it inside the 2-unit chair raycast that the E
        // key needs.
        AndarAte(fps, cadeira + new Vector3(0, 0, -1.5f));
        OlharPara(fps, cadeira + new Vector3(0, 0.6f, 0));
        Tecla(KeyCode.E);
    }

    // Sentado, olha para o tablet e o pega
    public static void PegarTablet(FPSController fps)
    {
        OlharPara(fps, fps.tabletObject.transform.position);
        Tecla(KeyCode.F);
    }

    // Vai até o item do depósito e o guarda na caixa com um clique
    public static void PegarItem(FPSController fps, Transform item)
    {
        // Only x and z of the destination matter to AndarAte. The 0.8 horizontal gap stays inside
        // the 1-unit item raycast.
        AndarAte(fps, item.position + new Vector3(0, -0.6f, -0.8f));
        OlharPara(fps, item.position);
        Clique();
    }

    // Para atrás da caixa e mira o seu topo
    public static void OlharCaixa(FPSController fps)
    {
        Vector3 caixa = fps.caixaObject.transform.position;
        // At 1.6 units the box is inside the 2-unit box raycast that both click and F rely on.
        AndarAte(fps, caixa + new Vector3(0, 0, 1.6f));
        OlharPara(fps, caixa + new Vector3(0, 0.4f, 0));
    }

    // Pega a caixa com F, leva até o tapete e a solta com F
    public static void LevarCaixa(FPSController fps, Transform tapete)
    {
        OlharCaixa(fps);
        Tecla(KeyCode.F);
        // Reaching the mat's trigger sets onde, and the second F only drops the box when onde is
        // "deposito" or "cabine".
        AndarAte(fps, tapete.position);
        Tecla(KeyCode.F);
    }

    public static menuInventarioCaixa AbrirCaixa(FPSController fps)
    {
        OlharCaixa(fps);
        Clique();
        return fps.inventarioCaixa.GetComponent<menuInventarioCaixa>();
    }

    // Com o tablet na mão, gira o drone com os eixos até o ângulo da referência
    public static void GuiarDrone(Transform pivo, Vector3 alvo)
    {
        // Raw Euler angles from 0 to 360 are compared with a 0.3° tolerance. Vertical drives x,
        // Horizontal drives y with the opposite sign. The loop stops after 3000 frames even if the
        // angle is not reached.
        for (int i = 0; i < 3000; i++)
        {
            Vector3 e = pivo.eulerAngles;
            float dx = alvo.x - e.x, dy = alvo.y - e.y;
            Motor.Eixo("Vertical", Math.Abs(dx) > 0.3f ? Math.Sign(dx) : 0);
            Motor.Eixo("Horizontal", Math.Abs(dy) > 0.3f ? -Math.Sign(dy) : 0);
            if (Math.Abs(dx) <= 0.3f && Math.Abs(dy) <= 0.3f) break;
            Motor.Quadro();
        }
        Motor.Eixo("Vertical", 0);
        Motor.Eixo("Horizontal", 0);
    }
}
