using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using System.Linq;


public class MainMenuController : MonoBehaviour
{
    public Sprite estrelaAtiva;
    public GameObject menuPrincipal;
    public GameObject menuSelecaoFase; // Menu para selecionar slot de salvar
    public GameObject menuConfiguracoes;
    public GameObject menuComoJogar;
    public GameObject menuCreditos;
    public GameObject seletorDeFases;
    public GameObject botaoFasePrefab;
    public int slotAtual = 1;

    // Função para abrir o menu de seleção de slots
    public void AbrirSelecaoDeFases()
    {
        menuPrincipal.SetActive(false);
        menuSelecaoFase.SetActive(true);
        // Opening the selector always starts on slot 1, whichever slot was used last.
        slotAtual = 1;
        AlterarSave(slotAtual);
        CarregarSeletorDeFases();
    }

    public void FecharSelecaoDeFases()
    {
        menuPrincipal.SetActive(true);
        menuSelecaoFase.SetActive(false);
    }

    // Função para abrir o menu de configurações
    public void AbrirConfiguracoes()
    {
        menuPrincipal.SetActive(false);
        menuConfiguracoes.SetActive(true);
    }

    public void FecharConfiguracoes()
    {
        menuPrincipal.SetActive(true);
        menuConfiguracoes.SetActive(false);
    }

    // Função para abrir o menu de como jogar
    public void AbrirComoJogar()
    {
        menuPrincipal.SetActive(false);
        menuComoJogar.SetActive(true);
    }

    public void FecharComoJogar()
    {
        menuPrincipal.SetActive(true);
        menuComoJogar.SetActive(false);
    }

    // Função para abrir o menu de créditos
    public void AbrirCreditos()
    {
        menuPrincipal.SetActive(false);
        menuCreditos.SetActive(true);
    }

    public void FecharCreditos()
    {
        menuPrincipal.SetActive(true);
        menuCreditos.SetActive(false);
    }

    // Quando o slot do save é escolhido em "Iniciar Jogo", carregue o save do slot
    // e faça as populações iniciais do slot atual
    public void AlterarSave(int slot)
    {
        // For example, slot 2 maps to persistentDataPath + "/saves/slot_2.json".
        string caminho = Application.persistentDataPath + "/saves/slot_" + slot + ".json";
        // Caso não haja save no slot, faça o save inicial
        if (!System.IO.File.Exists(caminho))
        {
            // A slot's first use copies the bundled newSave text as is. If that asset is missing,
            // Load returns null and reading .text throws.
            TextAsset jsonTextFile = Resources.Load<TextAsset>("newSave");
            if (!System.IO.Directory.Exists(Application.persistentDataPath + "/saves"))
            {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/saves");
            }
            System.IO.File.WriteAllText(caminho, jsonTextFile.text);
        }

        //Sobrescreve os valores das variáveis persistentes atuais de acordo com os dados do slot selecionado
        slotAtual = slot;
        // The slot is recorded before the file is read, so it is already set if parsing throws.
        PersistentVars.instance.SetSlotAtual(slotAtual);
        string saveJson = System.IO.File.ReadAllText(caminho);
        SaveSlot save = JsonUtility.FromJson<SaveSlot>(saveJson);
        // PersistentVars keeps these same list objects, and later edits go to them directly.
        PersistentVars.instance.SetFases(save.fases);
        PersistentVars.instance.SetEmails(save.emails);
        PersistentVars.instance.SetObjetos(save.objetos);

        // Carrega o Seletor de Fases de acordo com o save selecionado
        CarregarSeletorDeFases();
    }

    /// <summary>
    /// Deleting and then reloading the same slot recreates it from newSave, which resets the slot.
    /// A missing file does not make File.Delete throw.
    /// </summary>
    public void DeletarSave()
    {
        System.IO.File.Delete(Application.persistentDataPath + "/saves/slot_" + slotAtual + ".json");
        AlterarSave(slotAtual);
    }

    public void CarregarSeletorDeFases()
    {
        // Exclui os botões de fase do slot anterior
        foreach (Transform child in seletorDeFases.transform)
        {
            // Destroy takes effect at the end of the frame, so the old buttons are still children
            // while the new ones are added.
            Destroy(child.gameObject);
        }

        // Pega os valores de fases salvos
        List<Fases> fasesLidas = PersistentVars.instance.GetFases();

        // Instancia os botões de fase de acordo com os valores de fases salvos
        foreach (Fases fase in fasesLidas)
        {   
            // Cria um botão e garante que possa ser clicado
            GameObject novoBotao = Instantiate(botaoFasePrefab, seletorDeFases.transform);
            Button button = novoBotao.GetComponent<Button>();
            button.interactable = true;

            // Adiciona uma função ao botão de ir para a fase selecionada
            button.onClick.AddListener(() => IniciarJogo(fase.id));
            //Putting name
            novoBotao.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = fase.Nome;

            // Atualiza a pontuação
            novoBotao.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "Pontuação: " + fase.Pontos;

            // Exibe as estrelas de acordo com a pontuação
            switch(fase.Estrelas)
            {
                case 3:
                    novoBotao.transform.GetChild(4).GetComponent<Image>().sprite = estrelaAtiva;
                    goto case 2;
                case 2:
                    novoBotao.transform.GetChild(3).GetComponent<Image>().sprite = estrelaAtiva;
                    goto case 1;
                case 1:
                    novoBotao.transform.GetChild(2).GetComponent<Image>().sprite = estrelaAtiva;
                    goto default;
                default:
                    break;
            }

            // Exibe o selo de Concluido
            if(fase.Concluida)
            {
                novoBotao.transform.GetChild(5).gameObject.SetActive(true);
            }

            // Exibe a tela de bloqueio caso a fase não esteja desbloqueada
            if(!fase.Desbloqueada)
            {
                // This overrides the interactable = true above. The listener stays attached but
                // cannot fire.
                novoBotao.GetComponent<Button>().interactable = false;
                novoBotao.transform.GetChild(6).gameObject.SetActive(true);
            }
            
        }

    }

    public void IniciarJogo(int fase)
    {
        PersistentVars.instance.SetFase(fase);

        // Carrega os emails da fase selecionada
        string jsonTextFile = Resources.Load<TextAsset>("Emails_por_fase/emails_fase_" + fase).text;
        MensagemList emailsDaFase = JsonUtility.FromJson<MensagemList>(jsonTextFile);

        // Pega os emails salvos attualmente
        List<Mensagem> emailsSalvos = PersistentVars.instance.GetEmails();
        // Extrai somente os IDs dos emails atuais
        List<string> idsEmailsSalvos = emailsSalvos.Select(email => email.id).ToList();

        // Verifica se o campo salvo é novo, e caso seja, o adiciona à lista (conjunção)
        foreach (Mensagem novoEmail in emailsDaFase.mensagens)
        {
            if(!idsEmailsSalvos.Contains(novoEmail.id))
            {
                // The insert position does not matter, because the list is sorted right after.
                emailsSalvos.Insert(0, novoEmail);
            }
        }
        
        // Ordena a lista de acordo com a data mais recente
        emailsSalvos.Sort((a, b) => -a.data.CompareTo(b.data));

        // Atualiza o serializado no arquivo
        PersistentVars.instance.SetEmails(emailsSalvos);

        // Carrega a cena de jogo
        SceneManager.LoadScene("CenaJogo");
    }

    // Função para fechar o jogo
    public void Sair()
    {
        Application.Quit();
    }

    // Start is called before the first frame update
    public void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

    }
}
