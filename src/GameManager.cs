/*
 * Starts the level and runs its states: the grid is generated, the units are spawned, then turns
 * alternate between the player's compiled commands and the enemies' attacks until the game is won
 * or lost, which locks editing and shows the end-game dialogue.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int mapNo;
    public GameType gameType;

    public enum GameState
    {
        GenerateGrid,
        InitializeFields,
        PlayersTurn,
        EnemiesTurn,
        GameWon,
        GameLost
    }

    public enum GameType
    {
        GoalTile,
        Enemies
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Saved for the main menu's Continue button.
        PlayerPrefs.SetInt("SavedScene", SceneManager.GetActiveScene().buildIndex);
        ChangeState(GameState.GenerateGrid);
    }

    public void ChangeState(GameState newState)
    {
        switch (newState)
        {
            case GameState.GenerateGrid:
                GridManager.Instance.GenerateGrid(gameType == GameType.GoalTile);
                break;
            case GameState.InitializeFields:
                UnitsManager.Instance.SpawnUnits();
                break;
            case GameState.PlayersTurn:
                UnitsManager.Instance.ResetAttackCounts();
                break;
            case GameState.EnemiesTurn:
                UnitsManager.Instance.TryAttackPlayers();
                break;
            case GameState.GameWon:
                EndGame("You won! Well done.");
                break;
            case GameState.GameLost:
                EndGame("You lost. Press Restart to try again.");
                break;
        }
    }

    /// <summary>
    /// Called when the turn limit is reached: a goal game is won when every goal tile is occupied,
    /// any other game when every enemy is dead.
    /// </summary>
    public void DecideGameEnding()
    {
        var won = gameType == GameType.GoalTile ? GridManager.Instance.CheckIfAllGoalTilesOccupied() : UnitsManager.Instance.CheckIfAllEnemiesDead();
        ChangeState(won ? GameState.GameWon : GameState.GameLost);
    }

    void EndGame(string line)
    {
        InputManager.Instance.DisableEditing();
        EndGameDialogue.Instance.panel.SetActive(true);
        EndGameDialogue.Instance.StartDialogue(new[] { line });
    }
}
