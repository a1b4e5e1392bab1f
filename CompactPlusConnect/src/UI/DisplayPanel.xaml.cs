/*
 * Stacks an optional video control at the front of a panel, followed by one Display per graph.
 * Displays are keyed by graph name, and OnCurrentValuesUpdated pushes new text into them. In
 * vertical layout, the height left after the video is shared evenly among the displays. That
 * sharing is recomputed when a display is added, when the video stops and on the video's size
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FastCameraInterface;
using PyrometerCommunication.Devices;

namespace CompactPlusConnect.UI
{
   public partial class DisplayPanel : UserControl
   {
      public VideoControl videoControl;

      /// <summary>
      /// The delegate is copied onto the video control only when StartVideo creates it, so handlers
      /// subscribed after that are not forwarded.
      /// </summary>
      public event EventHandler VideoParametersContextMenuItemClick;

      public Orientation Orientation {
         get { return stackPanel.Orientation; }
         set { stackPanel.Orientation = value; }
      }

      public bool ShowsVideo {
         get { return videoControl != null; }
      }

      /// <summary>
      /// Dictionary.Add throws on a duplicate key, so AddDisplay with an already shown graph name
      /// fails.
      /// </summary>
      private readonly Dictionary<GraphName, Display> displays = new Dictionary<GraphName, Display>();

      public DisplayPanel()
      {
         InitializeComponent();
      }

      public VideoControl GetVideoControl()
      {
         return videoControl;
      }

      public void StartVideo(
         Device videoPyrometer,
         CameraInterface currentCameraInterface )
      {
         // An existing control only switches camera. It is neither reinserted nor resubscribed.
         if( videoControl != null )
         {
            videoControl.SelectandConnectCamera( videoPyrometer );
            return;
         }

         videoControl = new VideoControl();
         // OnSizeChanged is handed over so that calls to it recompute display heights around the
         // video.
         videoControl.Initialize( videoPyrometer, false, OnSizeChanged, currentCameraInterface );

         videoControl.ParametersContextMenuItemClick += VideoParametersContextMenuItemClick;
         // Index 0 puts the video before any displays already in the panel.
         stackPanel.Children.Insert( 0, videoControl );
      }

      public void VideoControl_UpdateformUI()
      {
          if( videoControl != null )
          {
              videoControl.UpdateformUI();
          }
      }

      public void StopVideo()
      {
         if( videoControl == null )
            return;

         // The field is cleared before the height update, so the video's height counts as zero
         // there.
         stackPanel.Children.Remove( videoControl );
         videoControl.Close();
         videoControl = null;

         UpdateDisplayHeigth();
      }

      public void StopVideoandCameraOff()
      {
         if( videoControl == null )
            return;

         stackPanel.Children.Remove( videoControl );
         // This is the same teardown as StopVideo, but it ends with CloseOff instead of Close.
         videoControl.CloseOff();
         videoControl = null;

         UpdateDisplayHeigth();
      }

      public void AddDisplay( string graphNameText, GraphOptions graphOptions )
      {
         // Graphs not shown get no entry, so their values are ignored on update.
         if( !graphOptions.ShowInDisplay )
            return;

         Display display = new Display( graphNameText, graphOptions );
         displays.Add( graphOptions.Name, display );

         stackPanel.Children.Add( display );
         UpdateDisplayHeigth();
      }

      public void RemoveAllDisplays()
      {
         displays.Clear();
         // Clearing removes the video too, so it is added back. Heights are not recomputed here.
         stackPanel.Children.Clear();

         if( videoControl != null )
            stackPanel.Children.Add( videoControl );
      }

      public void OnCurrentValuesUpdated( Dictionary<GraphName, string> curValues )
      {
         // Values whose name has no display are skipped, and displays without a new value keep
         // their old text.
         foreach( var kvp in displays )
         {
            GraphName graphName = kvp.Key;

            if( curValues.ContainsKey( graphName ) )
            {
               displays[ graphName ].SetValue( curValues[ graphName ] );
            }
         }
      }

      private void OnSizeChanged( object sender, SizeChangedEventArgs e )
      {
         UpdateDisplayHeigth();
      }

      private void UpdateDisplayHeigth()
      {
         // The count check prevents dividing by zero below.
         if( Orientation != Orientation.Vertical || displays.Count == 0 )
            return;

         double videoControlHeight = videoControl == null ? 0 : videoControl.ActualHeight;
         double singleHeigth = (ActualHeight - videoControlHeight) / displays.Count;
         // With ActualHeight 500, video 200 and 3 displays, each display gets 100. With 10
         // displays, 30 is raised to 40. With 1 display, 300 is capped at 150.
         singleHeigth = Math.Min( Math.Max( singleHeigth, 40 ), 150 );

         foreach( var kvp in displays )
         {
            kvp.Value.Height = singleHeigth;
         }
      }
   }
}
