[TEST_0]
NAME=System information
CMD=uname -a
CONSOLE=OFF

[TEST_1]
NAME=Computer name
CMD=cat /etc/hostname
CONSOLE=OFF

[TEST_2]
NAME=Console window (waits 1 second)
CMD=sleep 1
CONSOLE=ON
