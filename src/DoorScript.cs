/*
 * On contact with the Player, stores the current scene's name in PlayerScript before loading
 * sceneName, so the player in the new scene can spawn beside the matching door.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class DoorScript : MonoBehaviour
{
    [SerializeField]
    private string sceneName;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            player.GetComponent<PlayerScript>().RoomChange(SceneManager.GetActiveScene().name);
            SceneManager.LoadScene(sceneName);
        }
    }
}
