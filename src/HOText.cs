using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// HO Слова, собсно логика игры, 
/// </summary>
public class HOText : HOBase
{
    /// <summary>
    /// класс описывающий слова-предметы
    /// </summary>
    [Serializable]
    public class HOKeyWordItem
    {
        public string KeyWord; //ключевое слово           
        public HOItemText Item; //ссылка на игровой предмет HOItemText слова
        [HideInInspector]
        public bool Found = false;
    }
    /// <summary>
    /// класс описывающий этап-шаг в игре, 
    /// </summary>
    [Serializable]
    public class HOTextStage
    {
        public string Text; //текст фразы в ID формате смарт локализации
        public List<HOKeyWordItem> KeyWordItems; //слова-предметы в фразе
    }

    [SerializeField]
    private List<HOTextStage> _stages; //список этапов, если больше одного - то анимация окончания этапа
    
    [SerializeField]
    private bool _autostartFromFirstStage; //устаревшее, начинать условно сразу со стартового этапа

    private HOTextStage _currentStage; //ссылка на текущий этап/шаг игрока в игре
    public HOTextStage CurrentStage
    {
        get
        {
            return _currentStage;
        }
        set
        {
            _currentStage = value;
            // Setting the stage also updates the text panel.
            UIController.Instance.UIHOTextController.SetStage(_currentStage); //в контроллер выдаем инфу на новый шаг
        }
    }

    public HOTextStage GetStage(int index)
    {
        return _stages[index];
    }
           
        
    public override void Start()
    {
        base.Start();
        UIController.Instance.UIHOTextController.gameObject.SetActive(true);

        // Without this flag no stage is set in Start, and Hint and CheckStageFinish read
        // CurrentStage.
        if (_autostartFromFirstStage)
            CurrentStage = _stages[0]; //изначальный шаг

        //устанавливаем коллбэки всем найденным предметам 
        foreach (var stage in _stages)
        {
            foreach (var kwi in stage.KeyWordItems)
            {
                // Entries without an item get no handler and stay unfound, which blocks their
                // stage.
                if (kwi != null && kwi.Item != null)
                {
                    // A local copy gives each handler its own entry.
                    var tmpKwi = kwi;
                    tmpKwi.Item.OnPick += () =>
                    {
                        tmpKwi.Found = true;
                        UIController.Instance.UIHOTextController.OnItemFoundHandler();
                        CheckStageFinish();
                    };
                }
            }
        }
    }

    public override void Exit()
    {
        base.Exit();
        UIController.Instance.UIHOTextController.gameObject.SetActive(false);
        UIController.Instance.UIInventoryController.gameObject.SetActive(true);
    }

    protected override void Hint(object sender, EventArgs e)
    {
        base.Hint(sender, e);

        //выдаем первый необнаруженный предмет в текущем этапе
        foreach (var kwi in CurrentStage.KeyWordItems)
        {
            // Hints go to the first unfound word in list order within the current stage.
            if (!kwi.Found && kwi.Item != null)
            {
                UIHintController.Instance.HintHO(kwi.Item.transform);
                break;
            }
        }
    }

    private void CheckStageFinish()
    {
        // The stage ends only when all of its words are found.
        if (_currentStage.KeyWordItems.Any(kwi => !kwi.Found))
        {
            return;
        }

        //после найденных всех предметов текущего шага/этапа идет следующий шаг или заканчивается загадка
        if (_stages.IndexOf(_currentStage) == _stages.Count - 1)
        {
            Finish(); //собсно тут заканчивается игра на раскрытие всех предметов        
        }
        else
        {   //раскрыта не последняя страница - переходим на следующий этап
            CurrentStage = _stages[_stages.IndexOf(_currentStage) + 1];
        }
    }
}
