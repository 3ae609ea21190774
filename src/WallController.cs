/*
 * Builds one wall from a level description and assigns colors to its blocks. InitTypesWall sizes
 * the color arrays, sets separator flags and configures WallBlockMove on the wall and its inner
 * blocks. It also writes each block's type from one digit of a color string and toggles the
 * separators and the Rains object. WallInit then picks color indices from the last color block
 * known to GameController, and WallInitTypes or WallChangeToOneColor can override them. Each of
 * these three methods ends by calling Init on the WallBlock components in the wall.
 */
using UnityEngine;

public class WallController : MonoBehaviour
{
	public Color[] colors;
	[HideInInspector]
	public Color colorPol;
	[HideInInspector]
	public Material materialPol;
	[HideInInspector]
	public Material materialRainsBlock;
	[HideInInspector]
	public Material materialRainsBack;
	public int[] typeColors;
	public bool countColorsIgnore;
	[HideInInspector]
	public bool isChangeSepTopBottom = false;
	[HideInInspector]
	public bool isSepTop;
	[HideInInspector]
	public bool isSepBottom;
	[HideInInspector]
    public GameController gc;
    // Use this for initialization
    void Awake ()
    {
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        materialPol = gc.materialPol;
		materialRainsBlock = gc.materialRainsBlock;
		materialRainsBack = gc.materialRainsBack;
		
		isChangeSepTopBottom = false;
		isSepTop = true;
		isSepBottom = true;
	}
	
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {

	}
	
	public void InitTypesWall(NorvoraObjectBlock obj)
	{
		//Init Colors
		colorPol = gc.colorPol;
		// Both arrays get one slot per color in the description; the color methods index them
		// without resizing.
		colors = new Color[obj.count_colors];
		typeColors = new int[obj.count_colors];
		countColorsIgnore = obj.is_ignore;
		if(obj.type == 201)
			isChangeSepTopBottom = true;
		else
			isChangeSepTopBottom = false;
		isSepTop = obj.is_separator_top;
		isSepBottom = obj.is_separator_bottom;

		WallBlockMove wbm = gameObject.transform.GetComponent<WallBlockMove>();
		if(wbm != null)
		{
			if(obj.is_move)
			{
				wbm.InitModeMove(obj.move_mode, obj.move_speed, obj.move_minx, obj.move_maxx, obj.move_miny, obj.move_maxy);
			}
			// The mover is enabled only when the description moves, so a static wall runs no
			// FixedUpdate; InitModeMove is skipped in that case.
			wbm.enabled = obj.is_move;
		}
		
		if(obj.list_inner.Count > 0)
		{
			int curChildBlock = 1;
			foreach (NorvoraObjectBlock objInner in obj.list_inner)
			{
				Transform trChildBlock = gameObject.transform.Find("Block_" + curChildBlock.ToString());
				if(trChildBlock != null)
				{
					trChildBlock.localPosition = new Vector3(objInner.x, objInner.y, 0f);

					// Only the first character of the inner color string counts, and it must be a
					// digit because it is parsed on its own.
					trChildBlock.GetComponent<WallBlock>().type_wall = int.Parse(objInner.data_colors[0].ToString());
					
					WallBlockMove wbmInner = trChildBlock.GetComponent<WallBlockMove>();
					if(wbmInner != null)
					{
						if(objInner.is_move)
						{
							wbmInner.InitModeMove(objInner.move_mode, objInner.move_speed, objInner.move_minx, objInner.move_maxx, objInner.move_miny, objInner.move_maxy);
						}
						wbmInner.enabled = objInner.is_move;
					}
					
					// Here the rain block is searched for under the inner block, whereas the flat
					// branch below searches the wall itself.
					Transform trChildBlockRains = trChildBlock.Find("Block_Rain_" + curChildBlock.ToString());
					if(trChildBlockRains)
					{
						trChildBlockRains.GetComponent<WallBlock>().type_wall = int.Parse(objInner.data_colors[0].ToString());
					}
				}
				
				// The Nth inner description supplies the Nth character of its own separator
				// string, and the separator is updated even when Block_N is absent.
				if(curChildBlock <= objInner.data_separator.Length)
				{
					Transform trSeparator = gameObject.transform.Find("Separator_" + curChildBlock.ToString());
					if(trSeparator != null)
					{
						trSeparator.gameObject.SetActive(objInner.data_separator[curChildBlock - 1] == '1');
					}
				}
				
				curChildBlock++;
			}
		}
		else
		{
			bool isRains = false;
			for (int i = 0; i < obj.count_wall; i++)
			{
				// Each block takes one digit from data_colors, so types range from 0 to 9 and the
				// string needs at least count_wall characters.
				int valColor = int.Parse(obj.data_colors[i].ToString());
				Transform trChildBlock = gameObject.transform.Find("Block_" + (i + 1));
				if(trChildBlock != null)
				{
					trChildBlock.GetComponent<WallBlock>().type_wall = valColor;
				}

				Transform trChildBlockRains = gameObject.transform.Find("Block_Rain_" + (i + 1));
				if(trChildBlockRains != null)
				{
					trChildBlockRains.GetComponent<WallBlock>().type_wall = valColor;
				}
				
				if(i < obj.data_separator.Length)
				{
					Transform trSeparator = gameObject.transform.Find("Separator_" + (i + 1));
					if(trSeparator != null)
					{
						trSeparator.gameObject.SetActive(obj.data_separator[i] == '1');
					}
				}
				
				// Rains is shown if any block's digit is neither 5 nor 9: "559" hides it and "519"
				// shows it.
				if(valColor != 5 && valColor != 9)
				{
					isRains = true;
				}
			}

			Transform trRains = gameObject.transform.Find("Rains");
			if(trRains != null)
			{
				trRains.gameObject.SetActive(isRains);
			}
		}
	}
	
	public void WallInit()
	{
		// With no last color block, the earlier color choice is kept and only the blocks are
		// re-initialized.
		Transform trLastBlock = gc.getLastColorBlock();
		if(trLastBlock != null)
		{
			ColorsController cc = trLastBlock.GetComponent<ColorsController>();
			if(countColorsIgnore)
			{
				// Cycles through the work colors to fill every slot: 2 work colors and 5 slots use
				// indices 0,1,0,1,0 of cc.type_colors.
				int workColorIndex = 0;
				for(int i = 0; i < colors.Length; i++)
				{
					typeColors[i] = cc.type_colors[workColorIndex];
					if(workColorIndex + 1 >= cc.workColorsCount)
						workColorIndex = 0;
					else
						workColorIndex++;
				}
			}
			else
			{
				// Copies only the first workColorsCount types, so the wall must have at least that
				// many slots.
				for(int i = 0; i < cc.workColorsCount; i++)
				{
					typeColors[i] = cc.type_colors[i];
				}
			}
			
			// Fills the slots from workColorsCount onward with values from the array returned by
			// sortRandomColor, skipping any value already among the first iNext entries. Example:
			// work types {3,1}, 4 slots and candidates {1,0,3,2} give {3,1,0,2}. In the cycling
			// case, the repeated values past workColorsCount are overwritten the same way.
			if(colors.Length > cc.workColorsCount)
			{
				int [] arrRndCol = gc.sortRandomColor(gc.colors.Length);
				int iNext = cc.workColorsCount;
				
				for(int i = 0; i < arrRndCol.Length; i++)
				{
					bool isFinding = false;
					int j = 0;
					while(j < iNext && !isFinding)
					{
						if(typeColors[j] == arrRndCol[i])
						{
							isFinding = true;
						}
						else
						{
							j++;
						}
					}
					
					if(!isFinding)
					{
						typeColors[iNext++] = arrRndCol[i];
						// Stops once every slot is filled; if the candidates run out first, the
						// remaining slots keep their earlier values.
						if(iNext >= colors.Length)
							break;
					}
				}
			}
			
			// Reorders the chosen types with sortRandomArrayInt, then maps each one to a Color
			// from GameController's palette.
			typeColors = gc.sortRandomArrayInt(typeColors);
			for(int i = 0; i < typeColors.Length; i++)
			{
				colors[i] = gc.colors[typeColors[i]];
			}
		}
		
		// Without includeInactive, GetComponentsInChildren finds only active WallBlocks, including
		// any on this object.
		WallBlock[] wbs = gameObject.transform.GetComponentsInChildren<WallBlock>();
		for (int i = 0; i < wbs.Length; i++)
		{
			wbs[i].Init();
		}
	}

	public void WallInitTypes(int[] types)
	{
		for(int i = 0; i < typeColors.Length; i++)
		{
			// types needs at least as many entries as typeColors, and each entry must be a valid
			// index into gc.colors.
			typeColors[i] = types[i];
			colors[i] = gc.colors[typeColors[i]];
		}
		
		WallBlock[] wbs = gameObject.transform.GetComponentsInChildren<WallBlock>();
		for (int i = 0; i < wbs.Length; i++)
		{
			wbs[i].Init();
		}
	}
	
	/// <summary>
	/// Walls the change to one color.
	/// </summary>
	/// <param name="type_color">Type color.</param>
	public void WallChangeToOneColor(int type_color)
	{
		for(int i = 0; i < typeColors.Length; i++)
		{
			typeColors[i] = type_color;
			colors[i] = gc.colors[typeColors[i]];
		}
		
		WallBlock[] wbs = gameObject.transform.GetComponentsInChildren<WallBlock>();
		for (int i = 0; i < wbs.Length; i++)
		{
			wbs[i].Init();
		}
	}
}
