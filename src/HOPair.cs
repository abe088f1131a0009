using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// HO Найди пару, собственно логика игры без управления/сценариев - ищем пары друг к другу
/// </summary>
public class HOPair : HOBase
{
    /// <summary>
    /// класс хранения пары предметов, нужен для обозначения списков пар, 
    /// важно только ссылки на пары из 2-х предметов
    /// </summary>
    [Serializable]
    public class HOItemsPair
    {
        public List<HOItemPair> items; //пара предметов к поиску
        /// <summary>
        /// Starts with an empty handler so OnFound can be raised without a null check.
        /// </summary>
        public event Action OnFound = () => { };

        private bool _found; //найдена пара или нет
        public bool Found
        {
            get { return _found; }
            set
            {
                // Setting true calls Find on both items and raises OnFound each time; setting
                // false only stores the flag.
                _found = value;
                if (_found)
                {
                    foreach (var item in items)
                    {
                        item.Find();
                    }
                    OnFound();
                }
            }
        }
    }
    [SerializeField]
    private List<HOItemsPair> _pairs; //список пар для поиска

    [SerializeField]
    private List<HOItemDefault> _finalHoItems; //финальные предметы после того как все найдено

    private HOItemPair _currentSelectedItem; //текущий выбранный предмет из всех для игрока
    public HOItemPair CurrentSelectedItem
    {
        get
        {
            return _currentSelectedItem;
        }
        set
        {
            // Reselecting the same item deselects it; a matching second item completes the pair;
            // any other item becomes the new selection.
            if (_currentSelectedItem) //в прошлый выбирался предмет
            {
                if (_currentSelectedItem == value)
                {
                    _currentSelectedItem.Select(false);
                    value = null;
                }
                else
                {
                    var pair = CheckPair(_currentSelectedItem, value); //проверяем в паре ли 2 предмета
                    if (pair != null)
                    {
                        pair.Found = true; //пара найдена
                        // After a match nothing stays selected.
                        value = null;
                    }
                    else
                    {
                        _currentSelectedItem.Select(false);
                        value.Select(true); //или новый выбор предмета тогда оставляем, выбираем новый и делаем старый невыбранным
                    }
                }
            }
            else
            {
                value.Select(true);
            }
            _currentSelectedItem = value;
        }
    }

    private string GamePointPairName;

    [SerializeField]
    private ObjectFader box_close;
    [SerializeField]
    private ObjectFader box_open;

    public override void Start()
    {
        // The setup runs after a 0.01 s timer, so base.Start and the counter are set only once
        // this delay has passed.
        AddTimer(0.01f, () =>
        {
            base.Start();
            UIController.Instance.UIHOPairController.gameObject.SetActive(true); //контролер игрока
            UIController.Instance.UIHOPairController.SetCount(_pairs.Count); //важно проставить выход и выходить толкьо из этого метода, поэтому таймером

            int pairIndex = 0;
            foreach (var pair in _pairs)
            {
                foreach (var item in pair.items)
                {
                    item.Active = true;
                    // A local copy gives each handler its own item.
                    var tmpItem = item;
                    item.OnPick += () => CurrentSelectedItem = tmpItem; //для каждого сделать метод на выбор для игрока
                }
                // Pair keys are scene name plus list index, e.g. index 2 in scene "Forest" gives
                // "Forest2"; reordering _pairs breaks saved progress.
                GamePointPairName = Application.loadedLevelName + pairIndex;
                if (Gamepoint.Checked(GamePointPairName)) //проверка по пропуски выполненхных при активации
                {
                    // Pairs already checked in a saved game are hidden and marked found before
                    // OnFound is subscribed, so CheckFinish is called directly here.
                    pair.items[0].Hide();
                    pair.items[1].Hide();
                    pair.Found = true;
                    CheckFinish();
                }
                pair.OnFound += CheckFinish; //событие - пара найдена
                pairIndex++;
            }           
        });
    }

    public override void Exit()
    {
        base.Exit();
        UIController.Instance.UIHOController.gameObject.SetActive(false);
        UIController.Instance.UIHOPairController.gameObject.SetActive(false);        
    }

    private HOItemsPair CheckPair(HOItemPair firstItem, HOItemPair secondItem)
    {
        var index = 0;
        foreach (HOItemsPair pair in _pairs)
        {
            // Both items must belong to the same pair; the found pair is also checked as a
            // gamepoint here.
            if (pair.items.Contains(firstItem) && pair.items.Contains(secondItem))
            {
                GamePointPairName = Application.loadedLevelName + index;
                Gamepoint.Check(GamePointPairName);
                return pair;
            }
            index++;
        }
        return null;
    }

    protected override void Hint(object sender, EventArgs e)
    {
        base.Hint(sender, e);

        if (_currentSelectedItem != null) { 
            //если выбит какой то предмет ищем в парах его парный к нему
            foreach (var pair in _pairs)
            {
                // Each pair is read as exactly two items, indexes 0 and 1.
                if (pair.items[0] == _currentSelectedItem)
                {//не первая часть пары - вторая
                    UIHintController.Instance.HintHO(pair.items[1].transform);
                    break;
                }
            
                if (pair.items[1] == _currentSelectedItem) 
                {//не вторая часть пары - первая
                    UIHintController.Instance.HintHO(pair.items[0].transform);
                    break;
                }
            }
        }
        else 
        {   // если ничего не выбрано - выдаем сначала на пары
            // With nothing selected, the first unfound pair is hinted.
            foreach (var pair in _pairs)
            {//пара не найдена
                if (!pair.Found)
                {
                    List<Transform> toHint = new List<Transform>(2);
                    toHint.Add(pair.items[0].transform);
                    toHint.Add(pair.items[1].transform);
                    UIHintController.Instance.HintHO(toHint);
                    break;
                }
            }
            //если все пары найдены, выдаем на последние предметы
            for (int i = 0; i < _finalHoItems.Count; i++)
            {
                if (_finalHoItems[i] != null && _finalHoItems[i].gameObject.activeSelf && _finalHoItems[i].Active)
                {
                    UIHintController.Instance.HintHO(_finalHoItems[i].transform);
                }
            }
        }
    }             

    private void CheckFinish()
    {
        // The counter shows pairs still unfound, e.g. 5 pairs with 3 found shows 2.
        UIController.Instance.UIHOPairController.SetCount(_pairs.Count(x => !x.Found));
        if (_pairs.Any(pair => !pair.Found)) { return; }
        if (_finalHoItems.Count > 0) {
            SetSecondItemsList(); //можно сразу назначить конечные HO предметы
        } else {
            // Finishing straight away happens only when there are no final items.
            Finish(); //finish or total count = 0
        }
    }

    private void LastItemFound()
    {
        Finish();
    }

    private void SetSecondItemsList()
    {
        foreach (HOItemDefault item in _finalHoItems)
        {
            if (item != null)
            {
                item.Active = true; //делаем предмет активным, чтобы можно было выбирать
            }
        }

        //выбираем текста для контроллера предметов
        UIController.Instance.UIHOPairController.gameObject.SetActive(false);
        UIController.Instance.UIHOController.gameObject.SetActive(true);        
        var slotItems = UIController.Instance.UIHOController.TextLabels();

        box_open.FadeInByTime(0.5f);
        box_close.FadeOutByTime(0.5f);

        AudioManager.Instance.CreateSoundAudioSource("audio/box_open", 0.8f, false);

        UIController.Instance.UIHOController.SetItemsToSearch(_finalHoItems);
        // Only the first slot gets text here, and _finalHoItems must hold at least one item.
        slotItems[0].SetText(_finalHoItems[0].TextId());        
    }    
}
