/*
 * Renders car previews into render textures, one request at a time. Generate queues a request and
 * calls Refresh, which starts MainLoop if none is running. MainLoop takes the head of the queue
 * and runs the Generate coroutine, which spawns the car under spawnPoint and renders cam into a
 * new texture. It then hands that texture to the callback, destroys the model and removes the
 * request. CancelGenerating drops a queued request; if it is the current one, it stops all
 * coroutines, frees its texture and model, and restarts the loop for what remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarPreviewGenerator : MonoBehaviour
{
  [SerializeField] private Camera cam;
  [SerializeField] private Transform spawnPoint;
  private GameObject model;


	public int rtSizeX;
  public int rtSizeY;

  private PreviewRequest currRequest;

  [SerializeField] [ReadOnly] private bool isGenerating;
  [SerializeField] [ReadOnly] private List<PreviewRequest> requests = new List<PreviewRequest>();

  [Serializable]
  public class PreviewRequest
  {
    public CarDescriptor descriptor;
    public RenderTexture renderTexture;
    public Action<RenderTexture> completionCallback;
  }

  public void Generate(CarDescriptor carDescriptor, Action<RenderTexture> completionCallback)
  {
    if(!gameObject.activeSelf)
      gameObject.SetActive(true);

    PreviewRequest req = new PreviewRequest();
    req.descriptor = carDescriptor;
    req.completionCallback = completionCallback;
    requests.Add(req);
    Refresh();
  }

  public void CancelGenerating(CarDescriptor carDescriptor)
  {
    // Requests are matched with ==, so only the first request with that descriptor is removed, and
    // a cancelled request's callback never runs.
    PreviewRequest req = requests.Find(r => r.descriptor == carDescriptor);

    if(req != null)
    {
      if(currRequest == req)
        StopGenerating();

      requests.Remove(req);
      Refresh();
    }
  }

  private IEnumerator MainLoop()
  {
    while(requests.Count > 0)
    {
      // StartCoroutine runs MainLoop up to its first yield before returning. isGenerating is
      // therefore already true when Refresh returns, and a second Generate in the same frame does
      // not start a second loop.
      isGenerating = true;
      currRequest = requests[0];

      yield return StartCoroutine(Generate(currRequest));
      if(currRequest.completionCallback != null)
        currRequest.completionCallback.Invoke(currRequest.renderTexture);

      if(model)
        Destroy(model);

      yield return null;

      requests.Remove(currRequest);
      currRequest = null;
    }

    isGenerating = false;

  }

  private IEnumerator Generate(PreviewRequest req)
  {
    // Instantiate model
    var car = CarManager.Instance.GetCar(req.descriptor.id);
    var newCar = CarModel.Spawn(car.modelId);
    model = newCar.gameObject;

    newCar.Setup(req.descriptor, false);
    newCar.SetForMenu();
    newCar.ForceFlaresVisible();

    newCar.transform.parent = spawnPoint;
    newCar.transform.ResetLocal();

    // The car is placed and set up one frame before cam renders it.
    yield return null;

    // snap shot
    req.renderTexture = CreateNewRenderTexture();
    cam.targetTexture = req.renderTexture;
    cam.Render();

    yield return null;

    cam.targetTexture = null;
  }

  public void Refresh()
  {
    if(!isGenerating && requests.Count > 0)
    {
      StartGenerating();
    }
  }

  private void StartGenerating()
  {
    StartCoroutine(MainLoop());
  }

  private void StopGenerating()
  {
    StopAllCoroutines();
    CleanupStaleData();

    isGenerating = false;
  }

  private void CleanupStaleData()
  {
    if(currRequest != null)
    {
      if(currRequest.renderTexture)
      {
        currRequest.renderTexture.Release();
        currRequest.renderTexture.DiscardContents();
      }
    }

    if(model)
      Destroy(model);
  }

  private RenderTexture CreateNewRenderTexture()
  {
    // The texture is rtSizeX by rtSizeY with a 16-bit depth buffer.
    var renderTexture = new RenderTexture(rtSizeX, rtSizeY, 16);
    return renderTexture;
  }

  private string GetTag()
  {
    return "[CarPreviewGenerator] ";
  }
}
