/*
 * Lazily creates one shared instance that holds the exit-dialog flag, which menu buttons check
 * before they act.
 */
using UnityEngine;

public class GameManager
{
	private static GameManager instance;
	public bool b_ExitDialogEnable;
	
	private GameManager()
	{
		
	}
	
	public static GameManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameManager();
			}

			return instance;
		}
	}
}
