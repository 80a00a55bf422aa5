/*
 * Runs the creature's field. The creature table is loaded on first use, and the capsule stock and
 * eat count are kept in saved values. A bool grid of field cells is also kept, with each cell's
 * taken flag saved under its own key. Start rebuilds that grid from the saves,
 * GetCreateGridPosition takes cells and DestroyCapsule frees them. Each status refresh reads the
 * Uma in _Uma, so that Uma must be assigned before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The creature's field: the creature table, the capsule stock, the grid of cells that thrown
/// capsules land on (kept across starts), and what the field shows of the creature.
/// </summary>
public class UmaManager : MySingletonMonoBehaviour<UmaManager>
{
    [SerializeField]
    private ThrowCapsule throwCapsule;

    [SerializeField]
    private NumbersEffect numbersEffect;

    // 投げたカプセルの出発点
    [SerializeField]
    private Transform throwPosition;

    [SerializeField]
    private Vector2 fieldSize = new Vector2(10f, 13f);

    [SerializeField]
    private float fieldCenterY = -1.5f;

    [SerializeField]
    private int gridWidth = 5;

    [SerializeField]
    private int gridHeight = 6;

    [SerializeField]
    private TextMeshProUGUI hasCapsuleQtyText;

    [SerializeField]
    private TextMeshProUGUI lvText;

    [SerializeField]
    private TextMeshProUGUI completeRateText;

    [SerializeField]
    private Slider lvSlider;

    private List<UmaData> umaDatas;

    private bool[,] grid;

    private int hasCapsuleQty;

    private int eatCount;

    void Start()
    {
        // The grid size is fixed here. Changing gridWidth or gridHeight later does not resize it,
        // and a Point outside these bounds makes SetCell throw.
        grid = new bool[gridWidth, gridHeight];
        eatCount = SaveDataManager.Instance.GetInt("eatCount", 0);
        // Set through the property, so the saved stock is also shown in the text and written back.
        HasCapsuleQty = SaveDataManager.Instance.GetInt("hasCapsuleQty", 0);

        // 前回フィールドに残ったカプセルを元のマスに戻す
        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                // Keys come from CellKey, so cell (2,3) reads "fieldCapsule_2_3". A key that was
                // never saved counts as a free cell.
                if (SaveDataManager.Instance.GetBool(CellKey(x, y), false))
                {
                    grid[x, y] = true;
                    // The cell is marked here without saving it again, because its key is already
                    // true. The capsule is rebuilt on its old cell through the Point overload of
                    // Throw, not launched from throwPosition.
                    Instantiate(throwCapsule).Throw(new Point(x, y));
                }
            }
        }
        UpdateStatus();
    }

    /// <summary>
    /// Loaded on first use, so Uma.Awake can read it before this object's own Awake.
    /// </summary>
    private List<UmaData> UmaDatas
    {
        get
        {
            if (umaDatas == null)
            {
                umaDatas = new List<UmaData>();
                // Each row fills one UmaData from the loader's index, columns 1 and 2, and column
                // 3 parsed as an int. A column 3 that is not a number makes int.Parse throw.
                new MyFileLoder().Load((values, index) => umaDatas.Add(new UmaData(index, values[1], values[2], int.Parse(values[3]))), "UmaData", 1);
            }
            return umaDatas;
        }
    }

    public int MaxUmaLv
    {
        get
        {
            // There is one level per loaded row, so the highest level equals the row count.
            return UmaDatas.Count;
        }
    }

    public UmaData GetUmadata(int lv)
    {
        // Levels are one-based, so level 1 reads row 0. Level 0, or any level above MaxUmaLv,
        // throws.
        return UmaDatas[lv - 1];
    }

    public Uma _Uma { get; set; }

    public bool EatLockFlag { get; set; }

    public Vector2 FieldSize
    {
        get
        {
            return fieldSize;
        }
    }

    public int HasCapsuleQty
    {
        get
        {
            return hasCapsuleQty;
        }
        set
        {
            hasCapsuleQty = value;
            hasCapsuleQtyText.SetText(hasCapsuleQty.ToString());
            SaveDataManager.Instance.SetInt("hasCapsuleQty", hasCapsuleQty);
        }
    }

    /// <summary>
    /// Lower on the screen draws in front.
    /// </summary>
    public int SortingOrder(float y)
    {
        // For example, y = -2.35 gives 23 and y = 1.5 gives -15. The cast truncates toward zero,
        // so y values less than 0.1 apart can share an order.
        return (int)(-y * 10f);
    }

    public void Throw()
    {
        HasCapsuleQty--;
        ThrowCapsule capsule = Instantiate(throwCapsule);
        capsule.transform.position = throwPosition.position;
        capsule.Throw();
    }

    /// <summary>
    /// Takes a free cell at random; null when every cell is taken.
    /// </summary>
    public Point GetCreateGridPosition()
    {
        List<Point> freeCells = new List<Point>();
        for (int x = 0; x < gridWidth; x++)
        {
            for (int y = 0; y < gridHeight; y++)
            {
                if (!grid[x, y])
                {
                    freeCells.Add(new Point(x, y));
                }
            }
        }
        if (freeCells.Count == 0)
        {
            return null;
        }
        Point cell = freeCells[Random.Range(0, freeCells.Count)];
        // The chosen cell is taken and saved at once, so it is never returned again until
        // DestroyCapsule frees it.
        SetCell(cell, true);
        return cell;
    }

    public Vector2 GetCreatePosition(Point gridPosition)
    {
        // Places the cell at the centre of its share of the field. With the defaults (10 by 13
        // field, 5 by 6 grid, centre y -1.5), cell (0,0) gives x = 0.5*2 - 5 = -4 and y = 0.5*13/6
        // - 6.5 - 1.5, about -6.92.
        float x = (gridPosition.x + 0.5f) * fieldSize.x / gridWidth - fieldSize.x / 2f;
        float y = (gridPosition.y + 0.5f) * fieldSize.y / gridHeight - fieldSize.y / 2f + fieldCenterY;
        return new Vector2(x, y);
    }

    public void DestroyCapsule(Point gridPosition)
    {
        SetCell(gridPosition, false);
    }

    private void SetCell(Point cell, bool taken)
    {
        grid[cell.x, cell.y] = taken;
        SaveDataManager.Instance.SetBool(CellKey(cell.x, cell.y), taken);
    }

    private string CellKey(int x, int y)
    {
        return "fieldCapsule_" + x + "_" + y;
    }

    public void CreateNumbersEffect(long number, string unit, Vector3 position)
    {
        CreateNumbersEffect(number, unit, position, 1f);
    }

    public void CreateNumbersEffect(long number, string unit, Vector3 position, float scale)
    {
        NumbersEffect effect = Instantiate(numbersEffect);
        effect.transform.position = position;
        effect.transform.localScale = Vector3.one * scale;
        effect.GetComponent<TextMeshProUGUI>().SetText("+" + Format.FormatPrefix(number) + unit);
    }

    public void LvUP()
    {
        UpdateStatus();
    }

    public void AddEatCount()
    {
        eatCount++;
        SaveDataManager.Instance.SetInt("eatCount", eatCount);
        UpdateStatus();
    }

    private void UpdateStatus()
    {
        lvText.SetText(_Uma.Lv.ToString());
        lvSlider.value = _Uma.LvSliderValue;
        // CompleteRate is read as a fraction: 0.456 shows "45%", because the cast truncates.
        completeRateText.SetText((int)(_Uma.CompleteRate * 100f) + "%");
    }
}
