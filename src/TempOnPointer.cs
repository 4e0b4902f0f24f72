/*
 * Hides the clicked canvas, then branches on its Intro tag. Without the tag, it stops the
 * timeline, shows the next canvas and turns off the cinematic camera. With the tag, it skips a
 * missing director or camera, keeps the next canvas hidden and restores normal time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;

public class TempOnPointer : MonoBehaviour, IPointerClickHandler
{
   public Canvas canvasPointed;
   public Canvas nextCanvas;
   public PlayableDirector director;
   public GameObject cinematicCamera;

    public void OnPointerClick(PointerEventData eventData)
   {
      
       canvasPointed.enabled = false;
      
       // The two tag tests are complementary, so exactly one branch runs.
       if (!canvasPointed.gameObject.CompareTag("Intro"))
      {
         
         director.Stop();
         nextCanvas.enabled = true;
         cinematicCamera.SetActive(false);
      }

      if (canvasPointed.gameObject.CompareTag("Intro"))
      {

         if (director != null)
         {
            director.Stop();

         }

         if (cinematicCamera != null)
         {
            cinematicCamera.SetActive(false);

         }
         
         Camera.main.gameObject.SetActive(true);
         nextCanvas.enabled = false;

         Time.timeScale = 1;
      }
      
   }
}
