using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Os testes dividem o estado estático do motor: um de cada vez
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Base : IDisposable
{
    /// <summary>
    /// Read when the test is built so Dispose can restore the data path a test changes, since all
    /// tests share the engine's static state.
    /// </summary>
    readonly string dadosOriginais = Application.dataPath;

    public void Dispose() => Application.dataPath = dadosOriginais;

    /// <summary>
    /// Each test instance gets its own folder under the temp directory, so a slot written by one
    /// test never reaches another.
    /// </summary>
    protected readonly string pasta = Path.Combine(Path.GetTempPath(), "estudio-testes", Guid.NewGuid().ToString("N"));

    protected void Abrir(string cena) => Jogar.Abrir(cena, pasta);

    protected string Slot => Path.Combine(pasta, "saves", "slot_1.json");

    // Do menu à fase 1 na CenaJogo
    protected FPSController EntrarNaFase()
    {
        Abrir("Menu Principal");
        var menu = Jogar.Achar<MainMenuController>();
        menu.AbrirSelecaoDeFases();
        // One frame passes after opening phase selection and before its first button is clicked.
        Motor.Quadro();
        Jogar.Clicar(menu.seletorDeFases.transform.GetChild(0).GetComponent<UnityEngine.UI.Button>());
        Motor.Quadros(3);
        return Jogar.Achar<FPSController>();
    }

    protected static MensagenEmail EmailComAnexo(TestePc pc) =>
        pc.transform.Cast<Transform>().Select(t => t.GetComponent<MensagenEmail>()).First(m => m.email.temAnexo);

    // Imprime a referência e espera a polaroid mostrar a imagem
    protected static photoObject Imprimir(TestePc pc)
    {
        MensagenEmail m = EmailComAnexo(pc);
        m.ImprimirReferencias();
        var foto = m.foto.GetComponent<photoObject>();
        Jogar.EsperarReferencia(foto);
        return foto;
    }

    // Referência impressa, o item dela na mesa da cabine e o tablet na mão
    protected static photoObject ReferenciaEItemNaMesa(FPSController fps)
    {
        photoObject foto = Imprimir(Jogar.Achar<TestePc>());
        Jogar.PegarItem(fps, GameObject.Find(foto.tagObjeto).transform);
        // The item reaches the booth table only when the box sits on the booth mat, so the box is
        // carried there before the first inventory button is clicked.
        Jogar.LevarCaixa(fps, fps.caixaObject.GetComponent<boxBehaviour>().tapeteCab);
        var inventario = Jogar.AbrirCaixa(fps);
        Jogar.Clicar(fps.menuCaixa.transform.GetChild(0).GetComponent<UnityEngine.UI.Button>());
        inventario.DesativarInventarioCaixa();
        Jogar.Sentar(fps);
        Jogar.PegarTablet(fps);
        return foto;
    }
}
