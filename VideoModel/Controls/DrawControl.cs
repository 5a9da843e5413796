/*
 * Turns mouse and stylus input on a transparent canvas into pen strokes, rectangles, text, erasing
 * and lasso selection, and the draw type set through SetDrawType decides what every handler does.
 * Mouse gestures keep their in-progress state in the single _visualCanvas and _polygon fields.
 * Stylus gestures key that state by device id in VisualCanvasList and PolygonList, and for the
 * eraser and lasso only one stylus at a time can own the gesture through singleId. Each finished
 * gesture of a recorded tool ends in AddStrokeCache, which adds a snapshot of the canvas's stroke
 * and text elements to DrawElementList. Undo drops one entry and rebuilds Children from the entry
 * then at Head. Erasing and lasso tests build a fresh StrokeCollection from the strokes on the
 * canvas, and the string in a stroke's first property data ("DisappearingPen", "Text", "DashRect",
 * "Rect") decides how it is erased, adorned or kept out of history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using CommonLib.Classes;
using CommonLib.Enums;
using VideoModel.Controls.InkStroke;
using VideoModel.Interface;
using VideoModel.Views;

namespace VideoModel.Controls
{
    /// <summary>
    /// 绘制图层
    /// </summary>
    public class DrawControl : Canvas, IDrawCanvas
    {
        #region Member Variable
        /// <summary>
        /// 画布集合
        /// </summary>
        private Dictionary<int, VisualCanvas> VisualCanvasList
        {
            // Keyed by stylus device id. Each stylus drawing with a pen tool gets its own canvas,
            // created on its first move by GetStrokeVisual and dropped from the map on StylusUp,
            // so several styluses can draw at once.
            get;
            set;
        } = new Dictionary<int, VisualCanvas>();

        /// <summary>
        /// 画布
        /// </summary>
        private VisualCanvas _visualCanvas;

        /// <summary>
        /// 多边形集合
        /// </summary>
        private Dictionary<int, PolygonModel> PolygonList
        {
            // Keyed by stylus device id, like VisualCanvasList. GetPolygon adds an entry with the
            // (-1,-1) start marker, StylusDown fills in the start point, and StylusUp removes the
            // entry once a rectangle is committed or found empty.
            get;
            set;
        } = new Dictionary<int, PolygonModel>();

        /// <summary>
        /// 多边形
        /// </summary>
        private PolygonModel _polygon;

        /// <summary>
        /// 文本控件集合
        /// </summary>
        private Dictionary<VisualCanvas, TextInput> TextStrokes
        {
            // Maps the canvas holding a text's drawn stroke to the TextInput that edits it, and
            // the TextInput's Tag holds the link back. Text_LostFocus adds entries, and erasing
            // and lasso selection use it to find the box that belongs to a hit stroke.
            get;
            set;
        } = new Dictionary<VisualCanvas, TextInput>();

        /// <summary>
        /// 命中笔迹测试器
        /// </summary>
        private IncrementalStrokeHitTester incrementalStrokeHitTester;
        /// <summary>
        /// 集合命中笔迹测试器
        /// </summary>
        private IncrementalLassoHitTester incrementalLassoHitTester;

        /// <summary>
        /// 单个图层集合
        /// </summary>
        private List<FrameworkElement> Elements
        {
            // Elements picked by the lasso eraser during the current gesture. Selection changes
            // add and remove entries, and releasing the pointer removes every listed element from
            // Children and empties the list.
            get;
            set;
        } = new List<FrameworkElement>();

        /// <summary>
        /// 图层集合
        /// </summary>
        private RverseLinkList<ElementsModel> DrawElementList
        {
            // History of canvas snapshots, with one ElementsModel per recorded gesture.
            // AddStrokeCache fills it and Undo consumes it, while ClearAll and Dispose empty it.
            get;
            set;
        } = new RverseLinkList<ElementsModel>();

        /// <summary>
        /// 套索
        /// </summary>
        private VisualCanvas LassoCanvas;
        #region 画笔
        /// <summary>
        /// 画笔属性-平滑笔
        /// </summary>
        private DrawingAttributes drawingSmoothAttributes = new DrawingAttributes()
        {
            Color = Colors.Red,
            Width = 5,
            Height = 5,
            IgnorePressure = true,
        };

        /// <summary>
        /// 画笔属性-荧光笔
        /// </summary>
        private DrawingAttributes drawingHighlighterAttributes = new DrawingAttributes()
        {
            Color = Colors.Yellow,
            Width = 15,
            Height = 15,
            StylusTip = StylusTip.Rectangle,
            IgnorePressure = true,
        };

        /// <summary>
        /// 画笔属性-消失笔
        /// </summary>
        private DrawingAttributes drawingDisappearAttributes = new DrawingAttributes
        {
            Color = Colors.Magenta,
            Width = 5,
            Height = 5,
            IgnorePressure = true,
        };

        /// <summary>
        /// 画笔属性-矩形
        /// </summary>
        private DrawingAttributes drawingRectAttributes = new DrawingAttributes
        {
            Color = Colors.Black,
            Width = 5,
            Height = 5
        };

        /// <summary>
        /// 文本/套索属性
        /// </summary>
        private readonly DrawingAttributes drawingDefaultAttributes = new DrawingAttributes
        {
            Color = Colors.Yellow,
            Width = 5,
            Height = 5,
            IgnorePressure = true
        };
        #endregion
        #region 橡皮
        /// <summary>
        /// 橡皮擦图标
        /// </summary>
        private Ellipse eraserControl = new Ellipse()
        {
            Visibility = Visibility.Collapsed,
            Fill = Brushes.LightGray,
            RenderTransform = new TranslateTransform(),
            Width = 50,
            Height = 50,
        };
        /// <summary>
        /// 橡皮类型
        /// </summary>
        private EraserTypeEnum eraserType = EraserTypeEnum.PointEraser;
        /// <summary>
        /// 橡皮尺寸
        /// </summary>
        private int eraserSize = 50;

        /// <summary>
        /// 单触控笔
        /// </summary>
        private volatile int singleId = -1;
        #endregion
        #region 画笔等级
        /// <summary>
        /// 荧光笔不透明度
        /// </summary>
        private double opacity = 0.5;
        /// <summary>
        /// 消失笔消失时间
        /// </summary>
        private int disTime = 3000;
        /// <summary>
        /// 矩形框类型
        /// </summary>
        private RectBorderTypeEnum rectType = RectBorderTypeEnum.Solid;
        #endregion
        /// <summary>
        /// 绘制类型
        /// </summary>
        private DrawTypeEnum type = default(DrawTypeEnum);
        #endregion

        /// <summary>
        /// 撤销事件
        /// </summary>
        public event IsCanUndoHandler IsCanUndoEvent = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        public DrawControl()
        {
            // A transparent brush, rather than no background, makes empty areas of the panel
            // hit-testable, so presses on blank canvas reach these handlers.
            Background = Brushes.Transparent;
            // The stylus handlers stay attached for the control's lifetime; only the mouse
            // handlers can be detached through RemoveMouseEvent.
            StylusMove += DrawControl_StylusMove;
            StylusDown += DrawControl_StylusDown;
            StylusUp += DrawControl_StylusUp;
            AddMouseEvent();
        }

        /// <summary>
        /// Each call adds another subscription, so calling it while the handlers are already
        /// attached makes each mouse handler run twice per event.
        /// </summary>
        public void AddMouseEvent()
        {
            MouseDown += DrawControl_MouseDown;
            MouseUp += DrawControl_MouseUp;
            MouseMove += DrawControl_MouseMove;
        }

        /// <summary>
        /// Detaches only the mouse handlers, so stylus input keeps drawing. Removing handlers that
        /// are not attached does nothing.
        /// </summary>
        public void RemoveMouseEvent()
        {
            MouseDown -= DrawControl_MouseDown;
            MouseUp -= DrawControl_MouseUp;
            MouseMove -= DrawControl_MouseMove;
        }

        /// <summary>
        /// 鼠标移动 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawControl_MouseMove(object sender, MouseEventArgs e)
        {
            //双滚动跳过
            if (e.LeftButton == MouseButtonState.Pressed && e.StylusDevice == null && e.RightButton != MouseButtonState.Pressed)
            {
                //画笔作用域
                Point point = e.GetPosition(this);

                // Only real mouse drags with the left button get here. The pen and rectangle cases
                // rely on state prepared by DrawControl_MouseDown for the same type and do nothing
                // when it is missing.
                switch (type)
                {
                    case DrawTypeEnum.SmoothPen:
                        //判断画笔类型
                    case DrawTypeEnum.HighlighterPen:
                    case DrawTypeEnum.DisappearPen:
                        if (_visualCanvas != null)
                        {
                            // MouseDown built this canvas around a StrokeVisual. Each move appends
                            // one point and redraws the whole stroke.
                            StrokeVisual visual = _visualCanvas.Visual as StrokeVisual;
                            visual.Add(new StylusPoint(point.X, point.Y));
                            //重绘笔迹
                            visual.Redraw();
                        }
                        break;
                    //画框
                    case DrawTypeEnum.Rectangle:
                        // _polygon is null when the press happened under another tool. The preview
                        // from the last move is removed before a new one is drawn, so only one
                        // outline is on screen.
                        if (_polygon != null)
                        {
                            Children.Remove(_polygon.Polygon);
                            DrawRect(_polygon, point);
                        }
                        break;
                    //橡皮
                    case DrawTypeEnum.Eraser:
                        //按笔画擦除
                        if (eraserType == EraserTypeEnum.PointEraser)
                        {
                            // Centres the ellipse on the pointer: with eraserSize 50 and the
                            // pointer at (200,120) the offset becomes (175,95). The same transform
                            // instance is changed and assigned back.
                            TranslateTransform eraserTransform = eraserControl.RenderTransform as TranslateTransform;
                            eraserTransform.X = point.X - eraserSize / 2;
                            eraserTransform.Y = point.Y - eraserSize / 2;
                            eraserControl.RenderTransform = eraserTransform;
                            // Each move tests the eraser square at this point alone, because
                            // StrokeHit builds a new tester on every call.
                            StrokeHit(point);
                        }
                        else   //按像素擦除
                        {
                            // The lasso eraser only extends the lasso here; the strokes it picks
                            // are removed on release.
                            LassoMove(point);
                        }
                        break;
                    // The lasso tool grows its lasso the same way as the lasso eraser. The two
                    // differ only in what selection and release do.
                    case DrawTypeEnum.Lasso:
                        LassoMove(point);
                        break;
                    default:
                        //extends DrawType
                        break;
                }

            }
        }

        /// <summary>
        /// 鼠标放开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // StylusDevice is null only for genuine mouse input. Mouse events promoted from stylus
            // input fail this test, so pen gestures are handled once, by the stylus handlers.
            if (e.StylusDevice == null && e.RightButton != MouseButtonState.Pressed)
            {
                // Pairs with the CaptureMouse call at the end of DrawControl_MouseDown.
                ReleaseMouseCapture();
                switch (type)
                {
                    //判断画笔类型
                    case DrawTypeEnum.SmoothPen:
                    case DrawTypeEnum.HighlighterPen:
                        // Dropping the reference ends the stroke. The canvas stays in Children,
                        // and the next press creates a new one.
                        _visualCanvas = null;
                        break;
                    case DrawTypeEnum.DisappearPen:
                        // Local copies let the animation and its Completed handler keep working on
                        // this stroke after the next press replaces _visualCanvas.
                        VisualCanvas visual = _visualCanvas;
                        int time = disTime;
                        StrokeVisual strokeVisual = visual.Visual as StrokeVisual;
                        // When the StrokeVisual holds no stroke, nothing is tagged or animated.
                        if (strokeVisual.Stroke != null)
                        {
                            //添加自定义属性（消失笔）
                            strokeVisual.Stroke.AddPropertyData(Guid.NewGuid(),"DisappearingPen");
                            // The tag added above keeps the stroke out of AddStrokeCache and Undo
                            // history, and it makes the eraser remove the stroke whole.
                            BeginDisPenAnimation(visual, time);
                        }
                        break;
                    //画框
                    case DrawTypeEnum.Rectangle:
                        // A press and release without a move drew no outline, so no rectangle is
                        // committed.
                        if (_polygon?.Polygon == null)
                        {
                            _polygon = null;
                            break;
                        }
                        //鼠标释放之前为空心边框
                        Children.Remove(_polygon.Polygon);
                        // The committed rectangle becomes a stroke on its own VisualCanvas, so
                        // erasing, lasso selection and history treat it like other strokes. Its
                        // attributes come from the Rectangle tool.
                        StrokeVisual rectVisual = new StrokeVisual(GetCurrentTypeDrawingAttributes());
                        VisualCanvas canvas = new VisualCanvas(rectVisual);
                        Children.Add(canvas);

                        //用包围线绘制矩形
                        rectVisual.DrawRect(_polygon.Polygon.RenderedGeometry.Bounds, rectType);
                        // DrawRect leaves only an invisible stroke; the border is drawn over it.
                        rectVisual.ReDrawRect(_polygon.Polygon.RenderedGeometry.Bounds, rectType);
                        
                        // With the field cleared, later drags skip the Rectangle case until the
                        // next press.
                        _polygon = null;
                        break;
                    case DrawTypeEnum.Eraser:
                        // The lasso eraser commits on release. Every element the lasso selected
                        // leaves the canvas, and then the lasso line itself is removed.
                        if (eraserType == EraserTypeEnum.LassoEraser)
                        {
                            Elements.ForEach(item =>
                            {
                                Children.Remove(item);
                            });
                            Elements.Clear();
                            Children.Remove(LassoCanvas);
                        }
                        else
                        {
                            // The point eraser only hides its cursor here, because the erasing
                            // already happened on each move.
                            Children.Remove(eraserControl);
                            eraserControl.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case DrawTypeEnum.Lasso:
                        //清除套索数据
                        {
                            // Only the lasso line is removed. The adorners on selected strokes
                            // stay until RemoveLasso runs on the next lasso press or tool change.
                            Children.Remove(LassoCanvas);
                        }
                        break;
                    default:
                        //extends DrawType
                        break;
                }
                //记录图层
                AddStrokeCache();
            }
        }

        /// <summary>
        /// 鼠标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //作用域
            Point point = e.GetPosition(this);
            //鼠标左键，并过滤掉笔写入
            if (e.StylusDevice == null && e.RightButton != MouseButtonState.Pressed)
            {
                switch (type)
                {
                    //判断画笔类型
                    //新建笔画
                    case DrawTypeEnum.SmoothPen:
                    // The smooth and disappearing pens start a new stroke canvas on every press;
                    // the following moves add the points.
                    case DrawTypeEnum.DisappearPen:
                        _visualCanvas = null;
                        StrokeVisual strokeVisual = new StrokeVisual(GetCurrentTypeDrawingAttributes());
                        _visualCanvas = new VisualCanvas(strokeVisual);
                        Children.Add(_visualCanvas);
                        break;
                    case DrawTypeEnum.HighlighterPen:
                        // The highlighter differs only in that its opacity is set once here from
                        // the current opacity level.
                        StrokeVisual highlighterVisual = new StrokeVisual(GetCurrentTypeDrawingAttributes());
                        highlighterVisual.Opacity = opacity;
                        _visualCanvas = new VisualCanvas(highlighterVisual);
                        Children.Add(_visualCanvas);
                        break;
                    //绘制画框
                    case DrawTypeEnum.Rectangle:
                        // Only the start point is known at this point; DrawRect creates the
                        // Polygon on the first move.
                        _polygon = new PolygonModel()
                        {
                            StartPoint = e.GetPosition(this)
                        };
                        break;
                    //橡皮
                    case DrawTypeEnum.Eraser:
                        // The point eraser shows its cursor here without erasing anything, and the
                        // lasso eraser starts a lasso at this point.
                        EraserLassoCreate(point);
                        break;
                    case DrawTypeEnum.Text:
                        CreateTextElement(point);
                        break;
                    case DrawTypeEnum.Lasso:
                        // Adorners from the previous lasso are cleared before the new lasso starts
                        // testing.
                        RemoveLasso();
                        LassoHit(point);
                        break;
                    default:
                        //extends DrawType
                        break;
                }
                //获取鼠标
                CaptureMouse();
            }
        }

        /// <summary>
        /// 创建文本图层
        /// </summary>
        /// <param name="point"></param>
        private void CreateTextElement(Point point)
        {
            // Text_LostFocus turns the typed text into a drawn stroke, and Text_GotFocus shows the
            // border and toolbar again when the box is re-entered.
            TextInput textInput = new TextInput();
            textInput.LostFocus += Text_LostFocus;
            textInput.GotFocus += Text_GotFocus;
            //通过矩阵偏移动态计算位置信息
            Matrix tf = (textInput.RenderTransform as MatrixTransform).Matrix;
            // Matrix is a value type, so tf is a copy and must be written back to the transform on
            // the next line. The box is placed 90 above the press: a press at (300,200) adds a
            // translation of (300,110).
            tf.Translate(point.X, point.Y - 90);
            (textInput.RenderTransform as MatrixTransform).Matrix = tf;
            Children.Add(textInput);
            textInput.Focusable = true;
            textInput.Focus();
            //置顶
            Panel.SetZIndex(textInput, 999);
        }

        /// <summary>
        /// 焦点调至文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Text_GotFocus(object sender, RoutedEventArgs e)
        {
            TextInput textInput = sender as TextInput;
            // The border and toolbar shown here are hidden again by Text_LostFocus, so they mark
            // the box being edited.
            textInput.border.BorderThickness = new Thickness(1);
            //选中文本
            textInput.TB.SelectAll();
            //开启工具条
            textInput.Tools.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 丧失文本框焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextInput textInput = sender as TextInput;
            // The text to draw is read from the box's view model, not from the TextBox itself.
            var content = textInput.DataContext as ViewModels.TextInputViewModel;
            textInput.border.BorderThickness = new Thickness(0);
            textInput.Tools.Visibility = Visibility.Hidden;
            //绘制文字
            if (string.IsNullOrWhiteSpace(content.TextValue))
            {
                // Blank or whitespace-only text discards the box instead of drawing anything.
                Children.Remove(textInput);
                // A box edited again and emptied takes its drawn text with it.
                if (textInput.Tag is VisualCanvas drawn)
                {
                    Children.Remove(drawn);
                    TextStrokes.Remove(drawn);
                }
            }
            else
            {
                //计算控件在画布上的位置
                Point location = textInput.border.TranslatePoint(new Point(), this);
                //绘制文字-最外层元素宽高+挤压尺寸
                Rect rect = new Rect(location, textInput.border.RenderSize);
                // Shrinks the border area by 10 on every side so the text is drawn inside the
                // frame: a 200×60 border at (50,40) gives a rectangle at (60,50) sized 180×40.
                rect.Inflate(-10, -10);
                // A Tag means the box was committed before, so its existing stroke is redrawn with
                // the new text instead of a second stroke being added.
                if (textInput.Tag != null)
                {
                    VisualCanvas stroke = textInput.Tag as VisualCanvas;
                    StrokeVisual strokeVisual = stroke.Visual as StrokeVisual;
                    strokeVisual.DrawText(rect, content.TextValue);

                }
                else
                {
                    // Clone gives this text its own attribute object, separate from
                    // drawingDefaultAttributes.
                    StrokeVisual strokeVisual = new StrokeVisual(drawingDefaultAttributes.Clone());
                    var visual = new VisualCanvas(strokeVisual);
                    //绘制文本
                    strokeVisual.DrawText(rect, content.TextValue);
                    Children.Add(visual);
                    //添加关系映射
                    textInput.Tag = visual;
                    // Together with the Tag set above, this links the box and the stroke both
                    // ways. Erasing and lasso selection look up the box from the stroke's canvas
                    // here.
                    TextStrokes.Add(visual, textInput);
                }
            }
        }

        /// <summary>
        /// 笔左开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawControl_StylusUp(object sender, StylusEventArgs e)
        {
            int id = e.StylusDevice.Id;
            PolygonModel pm;
            switch (type)
            {
                //判断画笔类型
                case DrawTypeEnum.SmoothPen:
                case DrawTypeEnum.HighlighterPen:
                case DrawTypeEnum.DisappearPen:
                    //处理消失殆尽问题
                    if (type == DrawTypeEnum.DisappearPen)
                    {
                        int time = disTime;
                        // TryGetValue skips the tag and the fade when this stylus never moved,
                        // because its canvas is only created on its first move.
                        if (VisualCanvasList.TryGetValue(id, out VisualCanvas visual))
                        {
                            StrokeVisual strokeVisual = visual.Visual as StrokeVisual;
                            strokeVisual.Stroke.AddPropertyData(Guid.NewGuid(), "DisappearingPen");
                            BeginDisPenAnimation(visual, time);
                        }
                    }

                    // Removing the id ends this stylus's stroke, and its next move creates a fresh
                    // canvas through GetStrokeVisual.
                    VisualCanvasList.Remove(id);
                    break;
                case DrawTypeEnum.Rectangle:
                    // GetPolygon returns the existing entry or creates one with the (-1,-1)
                    // marker. The marker means no StylusDown set a start point, and then nothing
                    // is drawn.
                    pm = GetPolygon(id);
                    if (!(pm.StartPoint.X == -1 || pm.StartPoint.Y == -1))
                    {
                        // A tap without a move drew no outline, so no rectangle is committed.
                        if (pm.Polygon == null)
                        {
                            PolygonList.Remove(id);
                            break;
                        }
                        //画矩形
                        StrokeVisual strokeVisualCanvas = new StrokeVisual(GetCurrentTypeDrawingAttributes());
                        // Same commit as the mouse path: the preview outline's bounds become a
                        // stroke on its own canvas, and then the preview and the map entry are
                        // removed.
                        VisualCanvas canvas = new VisualCanvas(strokeVisualCanvas);
                        Children.Add(canvas);
                        strokeVisualCanvas.DrawRect(pm.Polygon.RenderedGeometry.Bounds, rectType);
                        strokeVisualCanvas.ReDrawRect(pm.Polygon.RenderedGeometry.Bounds, rectType);
                        Children.Remove(pm.Polygon);
                        PolygonList.Remove(id);
                    }
                    break;
                case DrawTypeEnum.Eraser:
                    // Only the stylus that drew the lasso ends a lasso erase.
                    if (eraserType == EraserTypeEnum.LassoEraser && singleId == e.StylusDevice.Id)
                    {
                        Elements.ForEach(item =>
                        {
                            Children.Remove(item);
                        });
                        Elements.Clear();
                        Children.Remove(LassoCanvas);
                        // Freeing singleId lets the next stylus down start an eraser or lasso
                        // gesture.
                        singleId = -1;
                    }
                    else
                    {
                        // A lift from any other stylus leaves the cursor in place, since that
                        // stylus never owned the gesture.
                        if (singleId == e.StylusDevice.Id)
                        {
                            Children.Remove(eraserControl);
                            eraserControl.Visibility = Visibility.Collapsed;
                            singleId = -1;
                        }
                    }
                    //释放触控
                    this.ReleaseStylusCapture();
                    break;
                case DrawTypeEnum.Lasso:
                    if (singleId == e.StylusDevice.Id)
                    {
                        this.ReleaseStylusCapture();
                        //清除套索数据
                        {
                            Children.Remove(LassoCanvas);
                            singleId = -1;
                        }
                    }
                    break;
                default:
                    //extends DrawType
                    break;
            }
            //记录图层
            AddStrokeCache();
        }

        /// <summary>
        /// 笔按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawControl_StylusDown(object sender, StylusDownEventArgs e)
        {
            switch (type)
            {
                // Pen strokes need no setup on press, because GetStrokeVisual creates the canvas
                // on the first move.
                case DrawTypeEnum.SmoothPen:
                case DrawTypeEnum.HighlighterPen:
                case DrawTypeEnum.DisappearPen:
                    break;
                //绘制画框
                case DrawTypeEnum.Rectangle:
                    PolygonModel polygon = GetPolygon(e.StylusDevice.Id);
                    Point pt = new Point();
                    // Each pass overwrites pt, so the start corner is the last point in the
                    // packet.
                    foreach (var stylusPoint in e.GetStylusPoints(this))
                    {
                        pt.X = stylusPoint.X;
                        pt.Y = stylusPoint.Y;
                    }
                    polygon.StartPoint = pt;
                    break;
                //擦除笔迹
                case DrawTypeEnum.Eraser:
                    // -1 means no stylus owns the eraser. The first stylus down captures stylus
                    // input and claims the gesture, and other styluses are ignored until it lifts.
                    if (singleId == -1)
                    {
                        this.CaptureStylus();
                        singleId = e.StylusDevice.Id;
                        Point point = new Point();
                        foreach (var item in e.GetStylusPoints(this))
                        {
                            point.X = item.X;
                            point.Y = item.Y;
                        }
                        EraserLassoCreate(point);
                    }
                    break;
                case DrawTypeEnum.Text:
                    CreateTextElement(e.GetPosition(this));
                    break;
                case DrawTypeEnum.Lasso:
                    // The lasso is claimed the same way as the eraser, so a second stylus cannot
                    // start a lasso while one is in progress.
                    if (singleId == -1)
                    {
                        this.CaptureStylus();
                        singleId = e.StylusDevice.Id;
                        Point point = new Point();
                        foreach (var item in e.GetStylusPoints(this))
                        {
                            point.X = item.X;
                            point.Y = item.Y;
                        }
                        RemoveLasso();
                        LassoHit(point);
                    }
                    break;
                default:
                    //extends DrawType
                    break;
            }
        }

        /// <summary>
        /// 画笔笔迹绘制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawControl_StylusMove(object sender, StylusEventArgs e)
        {
            StylusDraw(e);
        }

        /// <summary>
        /// 触控笔绘制
        /// </summary>
        /// <param name="e"></param>
        private void StylusDraw(StylusEventArgs e)
        {
            StrokeVisual visual;
            PolygonModel pm;
            switch (type)
            {
                //判断画笔类型
                //修改透明度属性后无法取笔画集，需重新生成新的笔画
                case DrawTypeEnum.SmoothPen:
                case DrawTypeEnum.HighlighterPen:
                case DrawTypeEnum.DisappearPen:
                    // Looked up by device id, so each stylus extends its own stroke, and the first
                    // move of a stylus creates its canvas.
                    visual = GetStrokeVisual(e.StylusDevice.Id);
                    // GetStrokeVisual does not set opacity, so it is set here on every move. A
                    // changed level therefore reaches a stylus stroke that is still being drawn.
                    if (type == DrawTypeEnum.HighlighterPen)
                        visual.Opacity = opacity;
                    var arr = e.GetStylusPoints(this);
                    // Every point of the packet is added. The rectangle, eraser and lasso cases
                    // use only the last one.
                    foreach (var stylusPoint in arr)
                    {
                        visual.Add(new StylusPoint(stylusPoint.X, stylusPoint.Y));
                    }
                    visual.Redraw();
                    break;
                //绘制画框
                case DrawTypeEnum.Rectangle:
                    pm = GetPolygon(e.StylusDevice.Id);
                    // A move from a stylus whose StylusDown never set a start point still carries
                    // the marker and is ignored.
                    if (!(pm.StartPoint.X == -1 || pm.StartPoint.Y == -1))
                    {
                        Children.Remove(pm.Polygon);
                        Point point = new Point();
                        foreach (var stylusPoint in e.GetStylusPoints(this))
                        {
                            point.X = stylusPoint.X;
                            point.Y = stylusPoint.Y;
                        }
                        DrawRect(pm, point);
                    }
                    break;
                //橡皮
                case DrawTypeEnum.Eraser:
                    // Only the stylus that claimed the eraser in StylusDown erases; moves from
                    // other styluses are dropped.
                    if (singleId == e.StylusDevice.Id)
                    {
                        Point point = new Point();
                        foreach (var stylusPoint in e.GetStylusPoints(this))
                        {
                            point.X = stylusPoint.X;
                            point.Y = stylusPoint.Y;
                        }
                        if (eraserType == EraserTypeEnum.PointEraser)
                        {
                            TranslateTransform eraserTransform = eraserControl.RenderTransform as TranslateTransform;
                            eraserTransform.X = point.X - eraserSize / 2;
                            eraserTransform.Y = point.Y - eraserSize / 2;
                            eraserControl.RenderTransform = eraserTransform;
                            StrokeHit(point);
                        }
                        else   //按像素擦除
                        {
                            LassoMove(point);
                        }
                    }
                    break;
                case DrawTypeEnum.Lasso:
                    if (singleId == e.StylusDevice.Id)
                    {
                        Point point = new Point();
                        foreach (var stylusPoint in e.GetStylusPoints(this))
                        {
                            point.X = stylusPoint.X;
                            point.Y = stylusPoint.Y;
                        }
                        LassoMove(point);
                    }
                    break;
                default:
                    //extends DrawType
                    break;
            }
        }

        public void OnMove(RawStylusInput rawStylusInput)
        {

        }

        public void OnDown(RawStylusInput rawStylusInput)
        {

        }

        public void OnUp(RawStylusInput rawStylusInput)
        {

        }

        #region 辅助方法
        /// <summary>
        /// 通过触控获取笔画
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private StrokeVisual GetStrokeVisual(int id)
        {
            // Returns the in-progress stroke of this device. Otherwise it creates a canvas with
            // the current tool's attributes, registers it under the id and adds it to the canvas.
            if (VisualCanvasList.TryGetValue(id, out VisualCanvas canvas))
            {
                return canvas.Visual as StrokeVisual;
            }
            else
            {
                StrokeVisual strokeVisual = new StrokeVisual(GetCurrentTypeDrawingAttributes());
                VisualCanvas visual = new VisualCanvas(strokeVisual);
                VisualCanvasList[id] = visual;
                Children.Add(visual);
                return strokeVisual;
            }
        }

        /// <summary>
        /// 通过触控获取多边形
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private PolygonModel GetPolygon(int id)
        {
            // Never returns null: an unknown id gets a new entry whose (-1,-1) start marks it as
            // not yet started.
            if (PolygonList.TryGetValue(id, out PolygonModel pm))
            {
                return pm;
            }
            else
            {
                PolygonModel polygon = new PolygonModel
                {
                    StartPoint = new Point(-1, -1)
                };
                PolygonList[id] = polygon;
                return polygon;
            }
        }

        /// <summary>
        /// 绘制多边形
        /// </summary>
        /// <param name="endPoint"></param>
        private void DrawRect(PolygonModel polygonModel, Point endPoint)
        {
            //绘制框图
            DoubleCollection dashArray = rectType == RectBorderTypeEnum.Solid ? new DoubleCollection() : new DoubleCollection { 2 };
            Point startPoint = polygonModel.StartPoint;
            // Builds a new Polygon on every call, and callers remove the previous one first. The
            // points run round the four corners and back to the start: start (10,10) and end
            // (110,60) give (10,10),(110,10),(110,60),(10,60),(10,10), which also works when the
            // end lies left of or above the start. An empty dash array draws a solid line, and {2}
            // draws dashes and gaps twice the stroke width. IsHitTestVisible false keeps the
            // preview from taking pointer input.
            polygonModel.Polygon = new Polygon
            {
                IsHitTestVisible = false,
                Stroke = new SolidColorBrush(drawingRectAttributes.Color),
                StrokeThickness = drawingRectAttributes.Width,
                StrokeLineJoin = PenLineJoin.Round,
                StrokeDashArray = dashArray,
                Points = new PointCollection
                    {
                        new Point(startPoint.X,startPoint.Y),
                        new Point(endPoint.X,startPoint.Y),
                        new Point(endPoint.X,endPoint.Y),
                        new Point(startPoint.X,endPoint.Y),
                        new Point(startPoint.X,startPoint.Y),
                    },
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = new MatrixTransform()
            };
            Children.Add(polygonModel.Polygon);
        }

        /// <summary>
        ///  动画控制消失笔
        /// </summary>
        /// <param name="visual"></param>
        /// <param name="time"></param>
        private void BeginDisPenAnimation(VisualCanvas visual, int time)
        {
            // Fades opacity from 1 to 0 over time milliseconds, so the default 3000 takes three
            // seconds. HoldEnd keeps the opacity at 0 until Completed removes the canvas from
            // Children.
            DoubleAnimation animation = new DoubleAnimation
            {
                From = 1,
                To = 0,
                FillBehavior = FillBehavior.HoldEnd,
                Duration = new Duration(TimeSpan.FromMilliseconds(time))
            };
            animation.Completed += (s, o) =>
            {
                Children.Remove(visual);
            };
            // Only the canvas's opacity is animated and the canvas stays in Children, so the
            // eraser and the lasso can still hit the stroke while it fades.
            visual.BeginAnimation(OpacityProperty, animation);
        }

        /// <summary>
        /// 聚焦套索工具
        /// </summary>
        /// <param name="point"></param>
        private void EraserLassoCreate(Point point)
        {
            if (eraserType == EraserTypeEnum.PointEraser)
            {
                // The size is reapplied on each press so a changed eraser size takes effect.
                // Removing and re-adding the cursor puts it last in Children, above strokes added
                // since.
                eraserControl.Width = eraserControl.Height = eraserSize;
                Children.Remove(eraserControl);
                Children.Add(eraserControl);
                TranslateTransform eraserTransform = eraserControl.RenderTransform as TranslateTransform;
                eraserTransform.X = point.X - eraserSize / 2;
                eraserTransform.Y = point.Y - eraserSize / 2;
                eraserControl.RenderTransform = eraserTransform;
                eraserControl.Visibility = Visibility.Visible;
            }
            else if (eraserType == EraserTypeEnum.LassoEraser)
            {
                RemoveLasso();
                LassoHit(point);
            }
        }

        /// <summary>
        /// 通过点的集合测试与笔迹的命中结果
        /// </summary>
        /// <param name="point"></param>
        private void StrokeHit(Point point)
        {
            //清空命中笔迹测试器
            if (incrementalStrokeHitTester != null)
            {
                // The tester from the previous point is ended before a new one is built, so only
                // one tester is subscribed at a time.
                incrementalStrokeHitTester.EndHitTesting();
                incrementalStrokeHitTester = null;
            }
            //点击橡皮创建命中笔迹测试器
            StrokeCollection strokeCollection = new StrokeCollection();
            // The collection is rebuilt from the current children on each call, so strokes that
            // earlier hits split or removed are tested in their new form.
            foreach (var item in Children)
            {
                if (item is VisualCanvas)
                {
                    StrokeVisual strokeVisual = (item as VisualCanvas).Visual as StrokeVisual;
                    if (strokeVisual.Stroke != null)
                    {
                        strokeCollection.Add(strokeVisual.Stroke);
                    }
                }
            }
            // The hit area is a square of eraserSize on each side, centred on the point, while the
            // visible cursor is a circle of the same width.
            incrementalStrokeHitTester = strokeCollection.GetIncrementalStrokeHitTester(new RectangleStylusShape(eraserSize, eraserSize));
            incrementalStrokeHitTester.StrokeHit += IncrementalStrokeHitTester_StrokeHit;
            incrementalStrokeHitTester.AddPoint(point);
        }

        /// <summary>
        /// 笔迹命中响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IncrementalStrokeHitTester_StrokeHit(object sender, StrokeHitEventArgs e)
        {
            // The hit canvas is found by comparing each canvas's stroke reference with the hit
            // stroke.
            VisualCanvas erasingStroke = null;
            //获取被击中的笔迹
            foreach (var item in Children)
            {
                if (item is VisualCanvas)
                {
                    StrokeVisual visual = (item as VisualCanvas).Visual as StrokeVisual;
                    if (visual.Stroke == e.HitStroke)
                    {
                        erasingStroke = item as VisualCanvas;
                    }
                }
            }
            // Strokes tagged as dashed rectangle, text or disappearing pen are removed whole. Any
            // other stroke, including one tagged "Rect", is split at the eraser below.
            if (e.HitStroke.GetPropertyDataIds() != null
                && e.HitStroke.GetPropertyDataIds().Count() > 0)
            {
                var type = e.HitStroke.GetPropertyData(e.HitStroke.GetPropertyDataIds().FirstOrDefault()).ToString();
                if (type == "DashRect" || type == "Text" || type == "DisappearingPen")
                {
                    Children.Remove(erasingStroke);
                    //处理文字的特殊形态
                    if (type == "Text")
                    {
                        // For text, the linked TextInput is removed too, so the editable box goes
                        // with its drawn text.
                        var input = TextStrokes[erasingStroke];
                        Children.Remove(input);
                    }
                    return;
                }
            }
            if (erasingStroke != null)
            {
                // Returns the parts of the hit stroke that lie outside the eraser. Erasing the
                // middle of a line yields two strokes, erasing one end yields one, and erasing all
                // of it yields none.
                StrokeCollection strokes = e.GetPointEraseResults();

                foreach (var item in strokes)
                {
                    // Each remaining part gets its own canvas with the original's attributes and
                    // opacity, so a split highlighter stroke stays translucent.
                    StrokeVisual visual = new StrokeVisual(item.DrawingAttributes)
                    {
                        Stroke = item
                    };
                    //透明度设置
                    visual.Opacity = (erasingStroke.Visual as StrokeVisual).Opacity;
                    VisualCanvas stroke = new VisualCanvas(visual);
                    Children.Add(stroke);
                    visual.Redraw();
                }
                // The original canvas is disposed and removed only after its pieces are in place.
                erasingStroke.Dispose();
                Children.Remove(erasingStroke);
            }
        }

        /// <summary>
        /// 集合套索测试
        /// </summary>
        /// <param name="point"></param>
        private void LassoMove(Point point)
        {
            // Does nothing until LassoHit has created the tester for this gesture.
            if (incrementalLassoHitTester != null)
            {
                //测试套索命中与图形
                incrementalLassoHitTester.AddPoint(point);
                //绘制套索
                StrokeVisual visual = LassoCanvas.Visual as StrokeVisual;
                // The same point drives both the selection test and the visible lasso line.
                visual.Add(new StylusPoint(point.X, point.Y));
                visual.DrawLasso();
            }
        }

        /// <summary>
        /// 橡皮套索集合命中线条测试
        /// </summary>
        /// <param name="point"></param>
        private void LassoHit(Point point)
        {
            //清空命中笔迹测试器
            if (incrementalLassoHitTester != null)
            {
                incrementalLassoHitTester.EndHitTesting();
                incrementalLassoHitTester = null;
            }
            //点击套索创建命中笔迹测试器
            StrokeCollection strokeCollection = new StrokeCollection();
            //集合图像
            foreach (var item in Children)
            {
                if (item is VisualCanvas)
                {
                    StrokeVisual visual = (item as VisualCanvas).Visual as StrokeVisual;
                    if (visual.Stroke != null)
                    {
                        strokeCollection.Add(visual.Stroke);
                    }
                }
            }
            // A stroke counts as selected once at least 90 percent of its points lie inside the
            // lasso. The tester raises SelectionChanged as the lasso grows.
            incrementalLassoHitTester = strokeCollection.GetIncrementalLassoHitTester(90);
            // Each gesture subscribes a fresh tester, and the previous one was ended above.
            incrementalLassoHitTester.SelectionChanged += IncrementalLassoHitTester_SelectionChanged;
            //创建套索
            StrokeVisual lasso = new StrokeVisual(drawingDefaultAttributes);
            // The lasso line uses drawingDefaultAttributes directly, so a colour or size set while
            // the Text, Eraser or Lasso tool is active also changes it.
            LassoCanvas = new VisualCanvas(lasso);
            lasso.Add(new StylusPoint(point.X, point.Y));


            // The lasso canvas is added after the collection above was filled, so the lasso's own
            // line is never among the strokes it tests.
            Children.Add(LassoCanvas);
        }

        /// <summary>
        /// 笔迹集合命中响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IncrementalLassoHitTester_SelectionChanged(object sender, LassoSelectionChangedEventArgs e)
        {
            // Strokes the lasso lets go again are no longer erased.
            foreach (Stroke unselected in e.DeselectedStrokes)
            {
                // Deselection takes the canvas and, for text, its box out of the erase list, so
                // releasing the lasso leaves them on the canvas.
                var canvas = Children.OfType<VisualCanvas>().FirstOrDefault(x => (x.Visual as StrokeVisual)?.Stroke == unselected);
                Elements.Remove(canvas);
                if (canvas != null && TextStrokes.TryGetValue(canvas, out TextInput text))
                    Elements.Remove(text);
            }
            //当选定笔迹/图像集合
            foreach (Stroke selected in e.SelectedStrokes)
            {
                // The canvas is found by comparing its stroke reference with the selected stroke.
                VisualCanvas lassoStroke = null;
                //获取被击中的笔迹
                foreach (var item in Children)
                {
                    if (item is VisualCanvas)
                    {
                        StrokeVisual visual = (item as VisualCanvas).Visual as StrokeVisual;
                        // Each selected stroke gets an adorner and is added to the erase list.
                        if (visual.Stroke == selected)
                        {
                            lassoStroke = item as VisualCanvas;
                        }
                    }
                }

                //获取层数  
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(lassoStroke);
                //获取图层
                if (selected.GetPropertyDataIds() != null
                     && selected.GetPropertyDataIds().Count() > 0)
                {
                    // The first property data string picks the adorner kind. Text and both
                    // rectangle tags get their own kinds, and everything else is treated as a pen
                    // stroke.
                    var type = selected.GetPropertyData(selected.GetPropertyDataIds().FirstOrDefault()).ToString();
                    //解决文本隐藏文字问题
                    if (type == "DashRect" || type == "Text" || type == "Rect")
                    {
                        switch (type)
                        {
                            case "Text":
                                // The linked TextInput is passed to the adorner and, under the
                                // lasso eraser, queued for removal with its drawn stroke.
                                if (TextStrokes.TryGetValue(lassoStroke, out TextInput tb))
                                {
                                    //当使用套索擦除工具时，文本控件只作为命中源，不参与擦除工具，不会被移除
                                    if (eraserType == EraserTypeEnum.LassoEraser)
                                        Elements.Add(tb);
                                    adornerLayer.Add(new LassoAdorner(lassoStroke, StrokeTypeEnum.Text, tb));
                                }
                                break;
                            case "DashRect":
                            case "Rect":
                                adornerLayer.Add(new LassoAdorner(lassoStroke, StrokeTypeEnum.SolidRect, null));
                                break;
                        }
                        //将图层添加到可擦除集合
                        if (eraserType == EraserTypeEnum.LassoEraser)
                            Elements.Add(lassoStroke);
                        // Skips the pen-stroke adorner below, which would otherwise be added a
                        // second time.
                        continue;
                    }
                }
                // Under the Lasso tool, selection only adds adorners; only the lasso eraser
                // collects elements for removal.
                adornerLayer.Add(new LassoAdorner(lassoStroke, StrokeTypeEnum.Pen, null));
                //将图层添加到可擦除集合
                if (eraserType == EraserTypeEnum.LassoEraser)
                    Elements.Add(lassoStroke);
            }
        }

        /// <summary>
        /// 移除套索位置效果
        /// </summary>
        internal void RemoveLasso()
        {
            // Clears every adorner on every stroke canvas, including any not added by the lasso.
            // Canvases without an adorner layer are skipped.
            foreach (var item in Children)
            {
                if (item is VisualCanvas)
                {
                    VisualCanvas visual = item as VisualCanvas;
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(visual);
                    if (layer != null)
                    {
                        Adorner[] adorners = layer.GetAdorners(visual);
                        if (adorners != null && adorners.Count() > 0)
                        {
                            foreach (var adorner in adorners)
                            {
                                layer.Remove(adorner);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加笔画缓存
        /// </summary>
        private void AddStrokeCache()
        {
            // Only these tools record history; the disappearing pen and the lasso record nothing.
            // Each entry lists every stroke and text element on the canvas, not just the newest,
            // so Undo can rebuild the whole canvas from one entry.
            switch (type)
            {
                //判断画笔类型
                case DrawTypeEnum.SmoothPen:
                case DrawTypeEnum.HighlighterPen:
                case DrawTypeEnum.Rectangle:
                case DrawTypeEnum.Eraser:
                case DrawTypeEnum.Text:
                    ElementsModel elementsModel = new ElementsModel();
                    // Polygons, the eraser cursor and other non-stroke children are left out,
                    // while a canvas whose StrokeVisual has no stroke is still recorded.
                    foreach (UIElement item in Children)
                    {
                        //记录撤销图层信息：判断是否为笔迹/文本框元素；如果是笔迹/文本框但不是消失笔，则添加到记录图层集合等待添加到图层顶层
                        if (item is VisualCanvas || item is TextInput)
                        {
                            if (item is VisualCanvas)
                            {
                                StrokeVisual strokeVisual = (item as VisualCanvas).Visual as StrokeVisual;
                                if (strokeVisual.Stroke != null)
                                {
                                    //消失笔不存储
                                    if (strokeVisual.Stroke.GetPropertyDataIds() != null
                                && strokeVisual.Stroke.GetPropertyDataIds().Count() > 0)
                                    {
                                        var type = strokeVisual.Stroke.GetPropertyData(strokeVisual.Stroke.GetPropertyDataIds().FirstOrDefault()).ToString();
                                        if (type == "DisappearingPen")
                                        {
                                            continue;
                                        }

                                    }
                                }
                            }

                            elementsModel.Elements.Add(item);
                        }
                    }

                    //添加到链表
                    if (elementsModel.Elements.Count > 0)
                    {
                        // An empty canvas adds no entry and raises no event.
                        DrawElementList.Add(elementsModel);
                        IsCanUndoEvent?.Invoke(true);
                    }
                    break;
                default:
                    //extends DrawType
                    break;
            }
        }

        /// <summary>
        /// 获取当前笔色属性
        /// </summary>
        /// <returns></returns>
        private DrawingAttributes GetCurrentTypeDrawingAttributes()
        {
            // Returns the field's own object, so strokes created later share it. Text, Eraser and
            // Lasso all get drawingDefaultAttributes, which text clones and the lasso line uses
            // directly.
            switch (type)
            {
                //判断画笔类型
                case DrawTypeEnum.SmoothPen:
                    return drawingSmoothAttributes;
                case DrawTypeEnum.HighlighterPen:
                    return drawingHighlighterAttributes;
                case DrawTypeEnum.DisappearPen:
                    return drawingDisappearAttributes;
                case DrawTypeEnum.Rectangle:
                    return drawingRectAttributes;
                default:
                    //extends DrawType
                    return drawingDefaultAttributes;
            }
        }
        #endregion

        #region IDraw Implements 
        /// <summary>
        /// 设置绘制类型
        /// </summary>
        /// <param name="type"></param>
        public void SetDrawType(DrawTypeEnum type)
        {
            this.type = type;
            // Text boxes take input only under the Text tool. Under any other tool, hit testing
            // ignores them and presses over them reach the canvas.
            if (this.type != DrawTypeEnum.Text)
            {
                foreach (var item in TextStrokes)
                {
                    if (!item.Value.IsHitTestVisible) continue;
                    item.Value.IsHitTestVisible = false;
                }
            }
            else
            {
                foreach (var item in TextStrokes)
                {
                    item.Value.IsHitTestVisible = true;
                }
            }
            //工具切换关闭套索
            RemoveLasso();
        }

        /// <summary>
        /// 设置画笔颜色
        /// </summary>
        /// <param name="color"></param>
        public void SetPenColor(Color color)
        {
            // The colour and size setters change the attribute object for the current tool.
            // StrokeVisual clones it, so strokes already drawn keep their colour and size.
            GetCurrentTypeDrawingAttributes().Color = color;
        }

        /// <summary>
        /// 设置画笔粗细
        /// </summary>
        /// <param name="size"></param>
        public void SetPenSize(int size)
        {
            DrawingAttributes drawingAttributes = GetCurrentTypeDrawingAttributes();
            // Width and height are kept equal, so a size of 8 gives an 8×8 tip.
            drawingAttributes.Width = drawingAttributes.Height = size;
        }

        /// <summary>
        /// 设置画笔不透明度
        /// </summary>
        /// <param name="opacity"></param>
        public void SetPenOpacity(double opacity)
        {
            // The level is divided by 10: a level of 5 gives 0.5, the default. The value is read
            // when a mouse highlighter stroke is pressed and on every stylus move.
            this.opacity = opacity / 10;
        }

        /// <summary>
        /// 设置画笔消失时间
        /// </summary>
        /// <param name="time"></param>
        public void SetPenDisTime(int time)
        {
            // Milliseconds. The value is read when a disappearing stroke ends, so strokes already
            // fading keep their old duration.
            disTime = time;
        }

        /// <summary>
        /// 设置矩形框的类型
        /// </summary>
        /// <param name="type"></param>
        public void SetRectType(RectBorderTypeEnum type)
        {
            // Used for the preview outline and the committed rectangle of later gestures.
            rectType = type;
        }

        /// <summary>
        /// 设置橡皮擦属性
        /// </summary>
        /// <param name="type"></param>
        public void SetEraserType(EraserTypeEnum type)
        {
            //擦除工具仅作为快捷键使用，不保存结果集
            if (type == EraserTypeEnum.ClearAll)
            {
                // ClearAll acts at once and is not stored, so the eraser mode that was in use
                // before stays in effect.
                Children.Clear();
                DrawElementList.Clear();
                // The history is emptied along with the canvas, so Undo cannot bring the cleared
                // strokes back.
                IsCanUndoEvent?.Invoke(false);
            }
            else
            {
                eraserType = type;
            }
        }

        /// <summary>
        /// 设置橡皮尺寸
        /// </summary>
        /// <param name="size"></param>
        public void SetEraserSize(int size)
        {
            // The level is multiplied by 10: level 5 gives 50, the default size, and the result is
            // always even, so halving it for the cursor offset is exact.
            eraserSize = size * 10;
        }

        /// <summary>
        /// 撤销
        /// </summary>
        public void Undo()
        {
            // Disappearing strokes are set aside before the clear and added back afterwards, so
            // strokes still fading survive undo and finish their animation.
            if (DrawElementList.Count() > 0)
            {
                List<UIElement> fadeElements = new List<UIElement>();
                //如果链表中有消失笔数据，提取到临时集合中
                foreach (var item in Children)
                {
                    if (item is VisualCanvas)
                    {
                        StrokeVisual strokeVisual = (item as VisualCanvas).Visual as StrokeVisual;
                        if (strokeVisual.Stroke != null)
                        {
                            //消失笔不存储
                            if (strokeVisual.Stroke.GetPropertyDataIds() != null
                        && strokeVisual.Stroke.GetPropertyDataIds().Count() > 0)
                            {
                                var type = strokeVisual.Stroke.GetPropertyData(strokeVisual.Stroke.GetPropertyDataIds().FirstOrDefault()).ToString();
                                if (type == "DisappearingPen")
                                {
                                    fadeElements.Add(item as UIElement);
                                }
                            }
                        }
                    }
                }
                Children.Clear();
                //移除链表顶层数据
                DrawElementList.Delete(DrawElementList.Head);
                //勾连到下一层
                if (DrawElementList.Head != null)
                {
                    // The entry now at Head holds every element that was on the canvas when it was
                    // recorded, so adding that entry alone restores that state.
                    foreach (UIElement item in DrawElementList.Head.Key.Elements)
                    {
                        Children.Add(item);
                    }
                }
                //全部擦除
                else
                {
                    // With no entry left, the canvas holds only fading strokes, and listeners
                    // learn that undo is unavailable.
                    IsCanUndoEvent?.Invoke(false);
                }

                if (fadeElements.Count > 0)
                {
                    fadeElements.ForEach(item => Children.Add(item));
                }

                //重绘
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// 回收绘制内容
        /// </summary>
        public void Dispose()
        {
            // Drops the bookkeeping kept between gestures; the children already on the canvas stay
            // where they are.
            TextStrokes.Clear();
            Elements.Clear();
            DrawElementList.Clear();
            PolygonList.Clear();
            _visualCanvas = null;
            _polygon = null;
            LassoCanvas = null;
        }
        #endregion

        /// <summary>
        /// 撤销代理
        /// </summary>
        /// <param name="isCanUndo"></param>
        public delegate void IsCanUndoHandler(bool isCanUndo);
    }
}
