using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 		Это слоты. Скрипт для интерфейса из "вставай и выбирай".
/// В дальнейшем - для интерфейса в системе "Tycoon" ну и вообще для всяких страниц. В общем и целом, полезен, если нужно
/// перелистывать страницы.
/// </summary>
public class CustomSlider : MonoBehaviour {

	/// <summary>
	/// 		Ссылка на следующий слайдер. Если нужно, чтобы сразу после появления этого слайдера, появлялся другой, то в 
	/// этом поле храниться ссылка на другой слайдер.
	/// </summary>
	public CustomSlider nextSlider;

    //добавили блок блокировки ввода
    public bool ignoreInput = false;
    /// <summary>
    /// Cached by show(); applyShowEffect() adds a CanvasGroup when this is still null, so the fade
    /// always has a target.
    /// </summary>
    private CanvasGroup canvasGroup;

    /// <summary>
    /// 		Это свойство скрипта устанавливает блокировка ввода пользователем для этого объекта.
    /// </summary>
    public void setLockInput(bool value) {
        ignoreInput = value;
    }
    /// <summary>
    /// 		Это свойство скрипта устанавливает переход на следующий слайдер. Удаление ссылки перехода на следующий слайдер.
    /// </summary>
    public void discardNextSlider() {
        nextSlider = null;
    }

    /// <summary>
    /// 		Это свойство скрипта устанавливает переход на следующий слайдер.
    /// </summary>
    public void setNextSlider(CustomSlider slider) {
        nextSlider = slider;
    }
    /// <summary>
    /// 		Это метод скрипта, который показывает следующий слайдер.
    /// </summary>
    public void showNextSlider() {
        if (null != nextSlider) {
            nextSlider.show();
        }
    }
    

    /// <summary>
    /// 		Ширина объекта(ов), которые слайдером перелистываются. Вставлять сюда объект с RectTransform.
    /// </summary>
    [Tooltip("Объект, с которого берется ширина страниц. RectTransform")]
	public RectTransform widthPageObject;
	/// <summary>
	/// 		"Область тыкания" - позволяет вставить сюда другой RectTransform. Если пользователь нажмет в эту область, то
	/// слайдер перелистнется на нужную страницу. Если так и рассуждать, то вообще сделать RectTransform пустышкой и
	/// использоваьть его как желаемую область такания для слайдера.
	/// </summary>
	[Tooltip("Область тыкания. RectTransform")]
	public RectTransform hitTestObject;
	/// <summary>
	/// 		Страницы, которые надо переключать.
	/// </summary>
	[Tooltip("Список страниц. RectTransform[]")]
	public RectTransform[] pages;
	/// <summary>
	/// 		"Индикаторы", "Точки", "Круги" в общем то. Точки, которые показывают текущую страницу.
	/// </summary>
	[Tooltip("Список точек индикаторов. Toggle[]")]
	public Toggle[] dots;
	/// <summary>
	/// 		"Свойство, которое нужно слушать". Этот флоат показывает страницу на которой находится слайдер. Нужен для
	/// сторонних скриптов и для того, чтобы проверить на какой странице нам нужно показать баннер, например <3.
	/// </summary>
	[Tooltip("Основное свойство слайдера. Отображает текущую страницу. Обратите внимание, что это значение может принимать промежуточные значения. float")]
	public float pageIndex = 0.0f;
	/// <summary>
	/// Last value drawn by updateLayout(). Update() compares it with pageIndex and redraws only
	/// when they differ.
	/// </summary>
	private float _pageIndex = 0.0f;
    /// <summary>
    /// Approximate page velocity, set from how far pageIndex moved since the last layout pass and
    /// scaled by frame time.
    /// </summary>
    public float indexSpeed = 0.0f;
    [HideInInspector]
    public bool inputWasDetected = false;
	/// <summary>
	/// 		"Скорость перелистывания" - скорость перемещения пальца по экрану. 
	/// Измеряется в страницах в секунду
	/// </summary>
	[Tooltip("Это свойство отбражается здесь для отладки. Вообще оно должно быть private. Оно отображает текущую скорость перемешения пальца по экрану. Измеряется в страниц в секунду. float")]
	public float currentRightSpeed = 0.0f;
	/// <summary>
	/// 		Направление, куда хочет перелистнуть пользователь. Для последующих расчетов в цикле update().
	/// </summary>
	[Tooltip("Это свойство отбражается здесь для отладки. Вообще оно должно быть private. Оно отображает текущее направление куда хочет перелистнуть пользователь. OVERSWIPE_DIRECTION")]
	public OVERSWIPE_DIRECTION direction = OVERSWIPE_DIRECTION.WANTS_UNDEFINED;
	/// <summary>
	/// Not read anywhere in this class. Hit testing uses hitTestObject instead.
	/// </summary>
	public Rect hitArea;
	/// <summary>
	/// 		Здесь храниться текущая страница, после нажатия пользователем "области тыкания".
	/// </summary>
	private float inputWasDetectedPage = 0.0f;
	/// <summary>
	/// 		Здесь храниться текущая координата пользователя на экране при нажатии в "область тыкания".
	/// </summary>
	private Vector2 inputWasDetectedPosition = Vector2.zero;
	/// <summary>
	/// 		Здесь храниться последняя координата пальца на экране для расчета скорости перелистывания.
	/// </summary>
	private Vector2 previousPosition = Vector2.zero;
	/// <summary>
	/// 		Здесь храниться последняя расчитанная скорость для обработки случае, когда пользователь изменил скорость быстро и потребовалось
	/// "приокруглить" ее.
	/// </summary>
	private float previousRightSpeed = 0.0f;
	/// <summary>
	/// 		"Флаг" - может ли перетягивание влево первой страницы закрыть слайдер.
	/// </summary>
	[Tooltip("Флаг. Может ли перетягивание влево первой чтраницы закрыть плавно слайдер. bool")]
	public bool useStartExitPage = false;
	/// <summary>
	/// 		"Флаг" - нужно ли перелистнуть на страницу magnitPage.
	/// </summary>
	private bool useMagnit = false;
	/// <summary>
	/// 		"Страница, на которую надо перелистнуть" - необходимо, если useMagnit = true. Страница для магнита в дальнейших расчетах.
	/// </summary>
	private float magnitPage = 0.0f;
	/// <summary>
	/// 		Страница, с которой начинает работу слайдер при появлении.
	/// </summary>
	public int onEnablePageIndex = 0;
	/// <summary>
	/// 		"Флаг" сигнализирующий о том, что слайдер хочет спрятаться.
	/// </summary>
	public bool wantsHide = false;
	/// <summary>
	/// wantsShow together with wantsHide marks a fade in progress. Both flags go back to false once
	/// the fade reaches its target.
	/// </summary>
	public bool wantsShow = false;
	/// <summary>
	/// 		"Прозрачность" - сюда вставляется расчитанный эффект.
	/// </summary>
	public float showEffectValue = 0.0f;
	/// <summary>
	/// 		"Прозрачность, которой хотим достичь" - цель слайдера.
	/// </summary>
	private float showEffectValueTarget = 0.0f;
	/// <summary>
	/// 		"Другие группы" - все объекты(кроме "страниц"), которые слайдер будет при появлении или исчезновении плавно скрывать или показывать.
	/// При создании, редактировании и доработке слайдера, необходимо перекрывать им все, кроме страниц.
	/// </summary>
	[Tooltip("Группа объектов, которых надо плавно скрыть при появлении слайдера или, соответственно, отобразить при исчезновении слайдера. CanvasGroup[]")]
	public CanvasGroup[] otherGroups;
	/// <summary>
	/// 		Доп. код при каждом обновлении слайдера.
	/// </summary>
	public UnityEvent OnUpdate;
    /// <summary>
    /// Fade start and end events. OnEndHide fires after the object is already deactivated.
    /// </summary>
    public UnityEvent OnStartShow;
    public UnityEvent OnStartHide;
    public UnityEvent OnEndShow;
    public UnityEvent OnEndHide;

    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    private float iosSpeedAmplifier = 2.0f;
	/// <summary>
	/// Not read anywhere in this class. The snap thresholds below are hard-coded at 0.001 and 0.01.
	/// </summary>
	public float indexThreshold = 0.01f;
	/// <summary>
	/// 		"Порог" появления(исчезновения) слайдера. "Погрешность". Допустимое значение для исчезновения(появления) 
	/// слайдера. Если прозрачность отличаетася меньше, чем на это значение, то прозрачность приравнивается к целевой 
	/// прозрачности.
	/// </summary>
	public float showThreshold = 0.01f;
	/// <summary>
	/// 		"Прозрачность слайдера" - одно из основных свойств слайдера.
	/// </summary>
	[Tooltip("Если нужно отображать слайдер как бы полупрозрачно. float")]
	public float alphaAmplifier = 1.0f;
	/// <summary>
	/// Last alphaAmplifier that was applied. A change in alphaAmplifier makes Update() re-run the
	/// fade even when it has already settled.
	/// </summary>
	private float _alphaAmplifier = 1.0f;
    /// <summary>
    /// Only a main slider writes the "not_first_launch" PlayerPrefs flag when it finishes hiding.
    /// </summary>
    public bool mainSlider = true;
    /// <summary>
    /// 		Минимальная скорость при перетягивании, чтобы дальше "докручиваться" на следующую страницу.
    /// </summary>
    [Tooltip("Миниимальная скорость перемещения пальца (по модулю). Измеряется в страниц в секунду. Необходима для расчета помощи при перелистывании страниц. float")]
	public float wantSpeedThreshold = 1.0f;
	/// <summary>
	/// 		"Флаг" - есть ли у слайдера страница "выйти".
	/// </summary>
	[Tooltip("Флаг. Может ли последняя страница закрыть плавно слайдер. bool")]
	public bool useExitPage = true;
	/// <summary>
	/// 		"Скорость замещения" - чем сильнее слайдер дергается при перелистывании.
	/// </summary>
	[Tooltip("Скорость перелистывания. Используется в Math.Lerp и лежит в пределах от 0(никогда) до 1(моментально)). float")]
	public float springForce = 0.9f;
	/// <summary>
	/// 		Значение, которое прибавляется к странице, чтобы перелистнуть в нужном направлении.
	/// </summary>
	[Tooltip("Значение, которое прибавляется, чтобы перелистнуть. Измеряется в страницах и должно лежать в пределах от 0(много двигать) до 0.5(чуть-чуть двигать). float")]
	public float overSwipeValue = 0.49f;
	/// <summary>
	/// 		Похож на springForce, только для алгоритма "magnit". В скрипте используется в
	/// applyMagnit(), а там lerp, чтобы добиться плавного перелистывания.
	/// </summary>
	[Tooltip("Скорость перелистывания на определенную страницу. Используется в gotoPage(), а там в Math.Lerp и лежит в пределах от 0(никогда) до 1(моментально)). float")]
	public float magnitForce = 0.9f;
    /// <summary>
    /// When true, the fade lerp factor also gets the frame-time correction from getLerpFPSDelta.
    /// show() and hide() copy useRealtimeShow or useRealtimeHide into it.
    /// </summary>
    public bool useRealtimeInShowing = true;
    public bool useRealtimeShow = true;
    public bool useRealtimeHide = true;
	/// <summary>
	/// 		Скорость появления(исчезновения) слайдера. Используется в Math.Lerp и лежит в пределах от 0(никогда) до 1(моментально)).
	/// </summary>
	[Tooltip("Скорость появления(исчезновения) слайдера. Используется в Math.Lerp и лежит в пределах от 0(никогда) до 1(моментально)). float")]
	public float showSpeed = 0.9f;
	/// <summary>
	/// 		"Эффект появления(исчезновения)" - уменьшение/увеличение слайдера при появлении/исчезновении.
	/// </summary>
	public bool useShowScaling = true;
    /// <summary>
    /// 		Ограничение страниц, на которые может перелистнуть магнит. -10 - ограничения нет.
    /// </summary>
    public int lockPageMinIndex = -10;
    /// <summary>
    /// Any value below zero means no limit. applyMagnit also ignores a limit greater than
    /// pages.Length.
    /// </summary>
    public int lockPageMaxIndex = -10;
    /// <summary>
    /// 		Возвращает значение, насколько увеличить lerp-алгоритм, чтобы слайдер не тормозил. Иначе наблюдается замечательное тормозение,
    /// особенно заметное на процессорах с незамечательной тактовой частотой. Paragon, например.
    /// </summary>
    public static float getLerpFPSDelta(float power, float fixedDeltaTime = 0.016f) {
		// Works out how much extra lerp factor one frame needs so that it matches a chain of fixed
		// 16 ms steps. Example with power 0.5 and deltaTime 0.032: two steps give 0.5 + 0.25, so
		// the result is 0.75 - 0.5 = 0.25. A frame at or below fixedDeltaTime returns 0.
		float sum = 0.0f;
		float integral = 0.0f;
		for (float cycle = Time.deltaTime / fixedDeltaTime; cycle > 0.0f; cycle -= 1.0f) {
			integral = (1.0f - sum) * power;
			// The last, partial step counts only its fraction of a full step.
			if (1.0f > cycle) {
				integral *= cycle;
			}
			sum += integral;
		}
		return Mathf.Max(0.0f, sum - power);
	}
	/// <summary>
	/// 		Здесь начинается цикл перевозки дров.
	/// </summary>
    private void Start() {
		// OnEnable also calls show(). The repeat returns early in show() because wantsShow is
		// already set.
		show();
	}
    /// <summary>
    /// 		И каждый тик нужно так же перевозить дрова.
    /// </summary>
	private void Update() {
		// Keep the fade running until it reaches its target, or re-run it after alphaAmplifier
		// changes.
		if (showEffectValue != showEffectValueTarget || _alphaAmplifier != alphaAmplifier) {
			applyShowEffect();
		}
		if (ignoreInput == false) {
			updateInput();
		} else {
			// While input is locked, any drag in progress ends, so springs or the magnet take back
			// control of pageIndex.
			if (inputWasDetected == true) {
				inputWasDetected = false;
			}
		}
		// Snapping runs only while no finger or mouse is dragging. A button-driven gotoPage
		// (magnet) takes priority over the springs.
		if (inputWasDetected == false) {
			if (useMagnit) {
				applyMagnit();
			} else {
				applySprings();
			}
		}
		if (_pageIndex != pageIndex) {
			updateLayout();
		}
	}
    public void previewPageOrExit() {
        // Rounded page 0 (pageIndex below 0.5) quits the application. Any later page steps back
        // one page.
        if (Mathf.Round(pageIndex) < 1.0f) {
            applicationQuit();
        } else {
            gotoPreviewPage();
        }
    }
    public void applicationQuit() {
        Application.Quit();
    }
    /// <summary>
    /// 		Если объект включается, вызывается _тот_ метод. "show".
    /// </summary>
    private void OnEnable() {
		show();
	}
    /// <summary>
    /// 		Если объект выключается, вызывается _тот_ метод. Сбрасывает флаги и обнуляет пороги, в общем.
    /// </summary>
    private void OnDisable() {
		// Reset everything so the next enable starts from onEnablePageIndex with a fully
		// transparent fade.
		showEffectValue = 0.0f;
		indexSpeed = 0.0f;
		currentRightSpeed = 0.0f;
		pageIndex = _pageIndex = onEnablePageIndex;
		direction = OVERSWIPE_DIRECTION.WANTS_UNDEFINED;
		updateLayout();
	}
	/// <summary>
	/// 		Updates the layout. Использовать не вручную, а через gotoPageImmediately(i).
	/// </summary>
    public void updateLayout() {
		// Velocity is the page change scaled by deltaTime/0.16. It must be read before _pageIndex
		// is overwritten.
		indexSpeed = (pageIndex - _pageIndex) * Time.deltaTime / 0.16f;
		_pageIndex = pageIndex;
		if (null != dots && dots.Length > 0) {
			// The dot index is clamped, so an overswipe past the ends still lights the first or
			// last dot.
			int dotsIndex = Mathf.Clamp(Mathf.RoundToInt(pageIndex), 0, dots.Length - 1);
			dots[dotsIndex].isOn = true;
			for (int i = 0; i < dots.Length; i++) {
				dots[i].isOn = (i == dotsIndex);
			}
		}
		if (null == widthPageObject) {
			// Falls back to this object's own width. Page positions are laid out in multiples of
			// that width.
			widthPageObject = GetComponent<RectTransform>();
		}
		float widthPages = widthPageObject.rect.width;
		// Only the one or two pages that overlap the view stay active. Example: pageIndex 1.3
		// gives pages 1 and 2.
		int minPageIndex = Mathf.RoundToInt(pageIndex - 0.49f);
		int maxPageIndex = Mathf.RoundToInt(pageIndex + 0.49f);
		if (null != pages) {
			for (int i = 0; i < pages.Length; i++) {
				if (null == pages[i]) {
					continue;
				}
				pages[i].anchoredPosition3D = new Vector3(-pageIndex * widthPages + i * widthPages, 0.0f, 0.0f);
				if ((i == minPageIndex) || (i == maxPageIndex)) {
					if (false == pages[i].gameObject.activeSelf) {
						pages[i].gameObject.SetActive(true);
					}
				} else {
					if (true == pages[i].gameObject.activeSelf) {
						pages[i].gameObject.SetActive(false);
					}
				}
			}
		}
		// Fires on every layout pass, which includes each frame while pageIndex is animating.
		OnUpdate.Invoke();
	}

    /// <summary>
    /// 		Updates the input. Здесь разбираемся со вводом.
    /// </summary>
	public void updateInput() {
		//  добавил для правильного детекта инпута
		if (true == Application.isEditor) {
			if (Input.GetMouseButton(0)) {
				if (false == inputWasDetected) {
					Vector2 mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					// A drag can only start inside hitTestObject. Once it has started, it
					// continues anywhere on screen.
					if (false == RectTransformUtility.RectangleContainsScreenPoint(hitTestObject, mousePosition)) {
						return;
					}
					inputWasDetectedPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					previousPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					inputWasDetectedPage = pageIndex;
					previousRightSpeed = 0.0f;
				}
				inputWasDetected = true;
				useMagnit = false;
				float deltaPosition = inputWasDetectedPosition.x - Input.mousePosition.x;
				// A drag across the full screen width moves exactly one page. Dragging left (a
				// positive delta) raises pageIndex.
				pageIndex = inputWasDetectedPage + deltaPosition / Screen.width;
				// Speed is the per-frame screen fraction times 60, which is pages per second
				// assuming 60 fps.
				float nextRightSpeed = (Input.mousePosition.x - previousPosition.x) * 60f / Screen.width;
				// Speed that is accelerating in the same direction is taken as is. Anything else
				// is smoothed, so a brief stall does not cancel a fling.
				if ((Mathf.Abs(nextRightSpeed) > Mathf.Abs(previousRightSpeed)) && ((nextRightSpeed * previousRightSpeed) > 0.0f)) {
					currentRightSpeed = nextRightSpeed;
				} else {
                    currentRightSpeed = Mathf.Lerp(currentRightSpeed, nextRightSpeed, showSpeed + CustomSlider.getLerpFPSDelta(showSpeed));
				}
				previousRightSpeed = currentRightSpeed;
				// A drag below wantSpeedThreshold counts as a hold, and the springs round to the
				// nearest page.
				if (Mathf.Abs(currentRightSpeed) > wantSpeedThreshold) {
					if (currentRightSpeed > 0.0f) {
						direction = OVERSWIPE_DIRECTION.WANTS_LEFT;
					} else {
						direction = OVERSWIPE_DIRECTION.WANTS_RIGHT;
					}
				} else {
					direction = OVERSWIPE_DIRECTION.WANTS_HOLD;
				}
				previousPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			} else {
				if (true == inputWasDetected) {
					inputWasDetected = false;
				}
			}
            //  если смотрим последнюю страницу - исчезаем
            if (true == useExitPage) {
				// Dragging past the last page fades the slider out. Example with 3 pages:
				// pageIndex 2.4 gives alpha 0.6.
				if (pageIndex > Mathf.Max(0, pages.Length - 1)) { // если именно больше, то исчезаем
					showEffectValue = Mathf.Clamp01(pages.Length - pageIndex);
				}
			}
			if (true == useStartExitPage) {
				if (pageIndex < 0.0f) {
					// Dragging before page 0 fades the slider out. At pageIndex -1 it is fully
					// transparent.
					showEffectValue = 1.0f - Mathf.Clamp01(Mathf.Abs(pageIndex));
				}
			}
		}  else {
			//  меняем палец
			if (Input.touchCount == 1) {
				Touch touch = Input.GetTouch(0);
				if (false == inputWasDetected) {
					if (false == RectTransformUtility.RectangleContainsScreenPoint(hitTestObject, touch.position)) {
						return;
					}
					inputWasDetectedPosition = touch.position;
					previousPosition = touch.position;
					inputWasDetectedPage = pageIndex;
					previousRightSpeed = 0.0f;
				}
				inputWasDetected = true;
				Vector2 deltaPosition = inputWasDetectedPosition - touch.position;
				// Same mapping as the editor branch. A touch drag does not cancel the magnet until
				// the speed threshold is crossed.
				pageIndex = inputWasDetectedPage + deltaPosition.x / Screen.width;
				float nextRightSpeed = (touch.position.x - previousPosition.x) * 60f / Screen.width;
				if ((Mathf.Abs(nextRightSpeed) > Mathf.Abs(previousRightSpeed)) && ((nextRightSpeed * previousRightSpeed) > 0.0f)) {
					currentRightSpeed = nextRightSpeed;
				} else {
					currentRightSpeed = Mathf.Lerp(currentRightSpeed, nextRightSpeed, showSpeed + CustomSlider.getLerpFPSDelta(showSpeed));
				}
				previousRightSpeed = currentRightSpeed;
				if (Mathf.Abs(currentRightSpeed) > wantSpeedThreshold) {
					if (currentRightSpeed > 0.0f) {
						direction = OVERSWIPE_DIRECTION.WANTS_LEFT;
                        useMagnit = false;
					} else {
						direction = OVERSWIPE_DIRECTION.WANTS_RIGHT;
                        useMagnit = false;
					}
				} else {
					direction = OVERSWIPE_DIRECTION.WANTS_HOLD;
				}
				previousPosition = touch.position;
			} else {
				if (true == inputWasDetected) {
					inputWasDetected = false;
				}
			}
			if (true == useExitPage) {
				if (pageIndex > pages.Length - 1) { // если именно больше, то исчезаем
					showEffectValue = Mathf.Clamp01(pages.Length - pageIndex);
				}
			}
			if (true == useStartExitPage) {
				if (pageIndex < 0.0f) {
					showEffectValue = 1.0f - Mathf.Clamp01(Mathf.Abs(pageIndex));
				}
			}
		}
	}
	/// <summary>
	/// 		Это анимация "перелистывания" страницы при перетягивании. То есть напрямую управляет pageIndex.
	/// </summary>
    public void applySprings() {
        //  Целевая страница для pageIndex, чтобы понять как перелистывать.
		int target = Mathf.RoundToInt(pageIndex);
		// overSwipeValue biases the rounding toward the swipe direction. With 0.49, a page moved
		// just a little past its start still flips.
		switch (direction) {
		case OVERSWIPE_DIRECTION.WANTS_HOLD:
			target = Mathf.RoundToInt(pageIndex);
			break;
		case OVERSWIPE_DIRECTION.WANTS_LEFT:
			target = Mathf.RoundToInt(pageIndex - overSwipeValue);
			break;
		case OVERSWIPE_DIRECTION.WANTS_RIGHT:
			target = Mathf.RoundToInt(pageIndex + overSwipeValue);
			break;
		}
		// The upper bound is pages.Length when useExitPage is set, so the springs can pull onto
		// the virtual exit page and finish the fade out.
		float result = Mathf.Clamp(target, useStartExitPage ? -1 : 0, Mathf.Max(pages.Length - ((true == useExitPage) ? 0 : 1), 0));
		//  lerp(с учетом frameRate) к pageIndex данной страницы.
        pageIndex = Mathf.Lerp(pageIndex, result, Mathf.Clamp01(springForce) + CustomSlider.getLerpFPSDelta(springForce));
		// Snap at a distance of 0.001 so the lerp does not creep forever, then clear the swipe
		// direction.
		if (Mathf.Abs(Mathf.Abs(pageIndex) - Mathf.Abs(result)) < 0.001f) {
			pageIndex = result;
			direction = OVERSWIPE_DIRECTION.WANTS_UNDEFINED;
		}
		if (true == useExitPage) {
			if (pageIndex > Mathf.Max(0, pages.Length - 1)) { // если именно больше, то исчезаем
				applyShowEffect(Mathf.Clamp01(pages.Length - pageIndex));
			}
		}
		if (true == useStartExitPage) {
			if (pageIndex < 0.0f) {
				applyShowEffect(1.0f - Mathf.Clamp01(Mathf.Abs(pageIndex)));
			}
		}
	}
	/// <summary>
	/// 		Мгновенное "перелистывание" на страницу i. То есть напрямую управляет pageIndex.
	/// </summary>
    /// <param name="i">pageIndex.</param>
    public void gotoPageImmediately(int i) {
		pageIndex = i;
		updateLayout();
	}
	/// <summary>
	/// 		Это анимация "перелистывания" страницы при нажатии кнопки. Перелистывающий слайдер страницу на номер i.
	/// </summary>
    /// <param name="i">pageIndex.</param>
    public void gotoPage(int i) {
		magnitPage = i;
		useMagnit = true;
	}
	/// <summary>
	/// 		goto page - описан в update(). Первая страница или предыдущая. -1 страница.
	/// </summary>
    public void gotoPreviewPage() {
		// Clamped to real pages, so buttons never land on the exit page.
		int result = Mathf.Clamp(Mathf.RoundToInt(pageIndex - 1.0f), 0, Mathf.Max(0, pages.Length - 1));
		gotoPage(result);
	}
	/// <summary>
	/// 		goto page - описан в update(). Следующая/последняя страница.
	/// </summary>
    public void gotoNextPage() {
		int result = Mathf.Clamp(Mathf.RoundToInt(pageIndex + 1.0f), 0, Mathf.Max(0, pages.Length - 1));
		gotoPage(result);
	}
	
    public void applyMagnit() {
		// Lock bounds override the requested page.
		if ((lockPageMinIndex >= 0) && (lockPageMinIndex <= pages.Length) && (lockPageMinIndex > magnitPage)) {
			magnitPage = lockPageMinIndex;
		}
		if ((lockPageMaxIndex >= 0) && (lockPageMaxIndex <= pages.Length) && (lockPageMaxIndex < magnitPage)) {
			magnitPage = lockPageMaxIndex;
		}
		pageIndex = Mathf.Lerp(pageIndex, magnitPage, Mathf.Clamp01(magnitForce) + CustomSlider.getLerpFPSDelta(magnitForce));
		// The magnet hands control back to the springs within 0.01 of its target.
		if (Mathf.Abs(Mathf.Abs(pageIndex) - Mathf.Abs(magnitPage)) < 0.01f) {
			useMagnit = false;
		}
	}

	/// <summary>
	/// 		Если слайдер отображается при включении или исчезает при выключении, то этот метод вызывается, когда эффект
	/// показа/скрытия заканчивается и показывается/выключается слайдер.
	/// </summary>
    public void completeShowOrHide() {
		if (true == wantsHide) {
			showEffectValue = 0.0f;
			applyShowEffect(showEffectValue);
			wantsHide = false;
			wantsShow = false;
			if (true == gameObject.activeSelf) {
				gameObject.SetActive(false);
				OnEndHide.Invoke();
				if (true == mainSlider) {
					// The onboarding-finished flag is written only after the main slider has fully
					// hidden.
					PlayerPrefs.SetInt("not_first_launch", 1);
				}
				if (null != nextSlider) {
					nextSlider.show();
				}
			}
		} else if (true == wantsShow) {
			wantsHide = false;
			wantsShow = false;
			showEffectValue = 1.0f;
			applyShowEffect(showEffectValue);
		}
	}
	/// <summary>
	/// 		"Показать" слайдер. Метод, вызываемый при включении объекта или вручную.
	/// </summary>
	[ContextMenu("show")]
    public void show() {
        if (null == canvasGroup) {
			canvasGroup = GetComponent<CanvasGroup>();
		}
		if (false == gameObject.activeSelf) {
			// Activating the object triggers OnEnable, which calls show() again and runs the rest
			// of this method.
			gameObject.SetActive(true);
			return;
        } else {
			//  если включаем не в первый раз, то чтобы сделать нормальную анимацию, заменем realtime
			if (true == useRealtimeShow) {
				useRealtimeInShowing = true;
			} else {
				useRealtimeInShowing = false;
			}
		}
        //  разлочка слайдера перед "показом" его.
        unlockAllPages();
		// A show already in progress is not restarted.
		if ((false == wantsHide) && (true == wantsShow)) {
			return;
		}
        //  перед включением надо зажечь свет
		wantsHide = false;
		wantsShow = true;
		if (null == canvasGroup) {
			canvasGroup = GetComponent<CanvasGroup>();
		}
		// Every show starts on onEnablePageIndex.
		gotoPageImmediately(onEnablePageIndex);
		showEffectValueTarget = 1.0f;
		if (null != OnStartShow) {
			OnStartShow.Invoke();
		}
		applyShowEffect();
	}
	/// <summary>
	/// 		Устанавливает страницу, с которой слайдер начинает работу при появлении.
	/// </summary>
	/// <param name="value">Value.</param>
    public void setOnEnablePageIndex(int value) {
		onEnablePageIndex = value;
	}
	/// <summary>
	/// 		"Скрыть" слайдер. Начинает "выключать" объект.
	/// </summary>
	[ContextMenu("hide")]
    public void hide() {
        // A hide already in progress is not restarted.
        if (true == wantsHide && false == wantsShow) {
			return;
		}
		wantsHide = true;
		wantsShow = false;
		if (true == useRealtimeHide) {
			useRealtimeInShowing = true;
		} else {
			useRealtimeInShowing = false;
		}
		showEffectValueTarget = 0.0f;
		OnStartHide.Invoke();
	}
    public void applyShowEffect() {
		_alphaAmplifier = alphaAmplifier;
		if (null == canvasGroup) {
			// The fade needs a CanvasGroup, so one is added if none exists.
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		if (null != canvasGroup) {
			canvasGroup.alpha = Mathf.Clamp01(showEffectValue) * alphaAmplifier;
			for (int i = 0; i < otherGroups.Length; i++) {
				// otherGroups are always the inverse of this slider's alpha.
				otherGroups[i].alpha = 1.0f - canvasGroup.alpha;
			}
		}
		if (true == useShowScaling) {
			// Scale runs from 1.1 when hidden down to 1.0 when fully shown.
			GetComponent<RectTransform>().localScale = Vector3.one * (1.1f - 0.1f * Mathf.Clamp01(showEffectValue));
		}
		showEffectValue = Mathf.Lerp(showEffectValue, showEffectValueTarget, Mathf.Clamp01(showSpeed) + ((useRealtimeInShowing == true) ? CustomSlider.getLerpFPSDelta(Mathf.Clamp01(showSpeed)) : (0.0f)));
		if (Mathf.Abs(Mathf.Abs(showEffectValue) - Mathf.Abs(showEffectValueTarget)) < showThreshold) {
			showEffectValue = showEffectValueTarget;
			if (null != canvasGroup) {
				// Alpha is rounded on settle so it ends at exactly 0 or 1 times alphaAmplifier.
				canvasGroup.alpha = Mathf.Round(Mathf.Clamp01(showEffectValue)) * alphaAmplifier;
				for (int i = 0; i < otherGroups.Length; i++) {
					otherGroups[i].alpha = 1.0f - canvasGroup.alpha;
				}
			}
			if (true == useShowScaling) {
				GetComponent<RectTransform>().localScale = Vector3.one * (1.1f - 0.1f * Mathf.Round(Mathf.Clamp01(showEffectValue)));
			}
			if (0.0f == showEffectValueTarget) {
				if (true == gameObject.activeSelf) {
					gameObject.SetActive(false);
					wantsHide = false;
					wantsShow = false;
					OnEndHide.Invoke();
					if (true == mainSlider) {
						PlayerPrefs.SetInt("not_first_launch", 1);
					}
					if (null != nextSlider) {
						nextSlider.show();
					}
				}
			} else {
				// Sitting on the last real page with the exit page enabled keeps the show flags
				// set and withholds OnEndShow.
				if (useExitPage && Mathf.Floor(pageIndex) == pages.Length - 1 && pages.Length > 1) {
					return;
				}
				wantsHide = false;
				wantsShow = false;
				if (null != OnEndShow) {
					OnEndShow.Invoke();
				}
			}
		}
	}
	/// <param name="value">Value.</param>
    public void applyShowEffect(float value) {
		_alphaAmplifier = alphaAmplifier;
		if (null == canvasGroup) {
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		if (null != canvasGroup) {
			canvasGroup.alpha = Mathf.Clamp01(value) * alphaAmplifier;
			for (int i = 0; i < otherGroups.Length; i++) {
				otherGroups[i].alpha = 1.0f - canvasGroup.alpha;
			}
		}
		if (true == useShowScaling) {
			GetComponent<RectTransform>().localScale = Vector3.one * (1.1f - 0.1f * Mathf.Clamp01(value));
		}
		if (Mathf.Abs(value) < showThreshold) {
			if (null != canvasGroup) {
				canvasGroup.alpha = Mathf.Round(Mathf.Clamp01(value)) * alphaAmplifier;
				for (int i = 0; i < otherGroups.Length; i++) {
					otherGroups[i].alpha = 1.0f - canvasGroup.alpha;
				}
			}
			if (true == useShowScaling) {
				GetComponent<RectTransform>().localScale = Vector3.one * (1.1f - 0.1f * Mathf.Round(Mathf.Clamp01(value)));
			}
			if (true == gameObject.activeSelf) {
				gameObject.SetActive(false);
				wantsHide = false;
				wantsShow = false;
				OnEndHide.Invoke();
				if (true == mainSlider) {
					PlayerPrefs.SetInt("not_first_launch", 1);
				}
				if (null != nextSlider) {
					nextSlider.show();
				}
			}
		}
	}

    //  добавил иммунитет перелистывания слайдера
    public void lockMinPage(int i) {
        lockPageMinIndex = i;
    }
    public void lockMaxPage(int i) {
        lockPageMaxIndex = i;
    }
    public void lockPage(int i) {
        lockPageMinIndex = i;
        lockPageMaxIndex = i;
    }
    public void unlockAllPages() {
        lockPageMinIndex = -10;
        lockPageMaxIndex = -10;
    }


    /// <summary>
    /// 		"Состояния" - "какие действия хочет проделать пользователь с данной страницей, выбранной в данный момент"
    /// </summary>
    public enum OVERSWIPE_DIRECTION {
		/// <summary>
		/// Explicit zero makes WANTS_UNDEFINED the default field value.
		/// </summary>
		WANTS_UNDEFINED = 0,
		WANTS_HOLD,
		WANTS_RIGHT,
		WANTS_LEFT,
	}
}
